using System;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// List of IMediaData
	/// </summary>
	public class MediaDataList : IMediaDataList
	{
		/// <summary>
		/// Storage is untyped. The indexer casts back to IMediaData, so only the typed members may
		/// add elements.
		/// </summary>
		private readonly IObjectList _arraylist = new ObjectList();

		#region Properties

		/// <summary>
		/// Indexer to an IMediaData in the list
		/// </summary>
		/// <param name="index">
		/// Position of the IMeaiData in the list
		/// </param>
		/// <returns>IMediaData at index position</returns>
		public IMediaData this[int index]
		{
			// The cast holds because every write path accepts only IMediaData.
			get { return (IMediaData) _arraylist[index]; }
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
		/// Constructor of MediaDataList
		/// </summary>
		/// <param name="mediaDatas">
		/// (Optional) Constructs the list with an IMediaData array for
		/// indexes 0 to mediaDatas.length
		/// </param>
		public MediaDataList(params IMediaData[] mediaDatas)
		{
			// With no arguments the list starts empty. An explicit null array makes foreach throw.
			foreach (IMediaData md in mediaDatas)
			{
				Add(md);
			}
		}

		#endregion Constructors

		/// <summary>
		/// Adds an element to the end of the list
		/// </summary>
		/// <param name="value">Object to add</param>
		public void Add(IMediaData value)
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
		public void Remove(IMediaData value)
		{
			_arraylist.Remove(value);
		}

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			string text = "[ Medias data: ";
			for (int i = 0; i < _arraylist.Count; i++)
			{
				// A separator follows every entry, including the last, e.g. "[ Medias data: A, B,
				// ]".
				text += this[i] + ", ";
			}
			return text + "]";
		}
	}
}
