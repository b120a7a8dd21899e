using System;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// List of IMediaTypeData
	/// </summary>
	public class MediaTypeDataList : IMediaTypeDataList
	{
		/// <summary>
		/// Storage is untyped. The indexer casts back to IMediaTypeData, so only the typed members
		/// may add elements.
		/// </summary>
		private readonly IObjectList _arraylist = new ObjectList();

		#region Properties

		/// <summary>
		/// Indexer to an IMediaTypeData in the list
		/// </summary>
		/// <param name="index">
		/// Position of the IMediaTypeData in the list
		/// </param>
		/// <returns>IMediaTypeData at index position</returns>
		public IMediaTypeData this[int index]
		{
			// The cast holds because every write path accepts only IMediaTypeData.
			get { return (IMediaTypeData) _arraylist[index]; }
			set { _arraylist[index] = value; }
		}

		/// <summary>
		/// Number of elements in the list
		/// </summary>
		public int Count
		{
			get { return _arraylist.Count; }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor of MediaTypeDataList
		/// </summary>
		/// <param name="mediaTypeDatas">
		/// (Optional) Constructs the list with an IMediaTypeData array for
		/// indexes 0 to mediaDatas.length
		/// </param>
		public MediaTypeDataList(params IMediaTypeData[] mediaTypeDatas)
		{
			// With no arguments the list starts empty. An explicit null array makes foreach throw.
			foreach (IMediaTypeData md in mediaTypeDatas)
			{
				Add(md);
			}
		}

		#endregion Constructors

		/// <summary>
		/// Adds an element to the end of the list
		/// </summary>
		/// <param name="value">Object to add</param>
		public void Add(IMediaTypeData value)
		{
			_arraylist.Add(value);
		}

		/// <summary>
		/// Removes all the elements from the list
		/// </summary>
		public void Clear()
		{
			_arraylist.Clear();
		}

		/// <summary>
		/// Removes the first occurence of a specific object from the List
		/// </summary>
		/// <param name="value">The Object to remove from the list</param>
		/// <exception cref="ArgumentException">value has not found in the list</exception>
		public void Remove(IMediaTypeData value)
		{
			_arraylist.Remove(value);
		}

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			string text = "[ Medias type data: ";
			for (int i = 0; i < _arraylist.Count; i++)
			{
				// A separator follows every entry, including the last, e.g. "[ Medias type data:
				// A, B, ]".
				text = text + ((IMediaTypeData) _arraylist[i]) + ", ";
			}
			return text + "]";
		}
	}
}
