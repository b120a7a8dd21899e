using System;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// List of IMediaConfiguration
	/// </summary>
	public class MediaConfigurationList : IMediaConfigurationList
	{
		/// <summary>
		/// Storage is untyped. The indexer casts back to IMediaConfiguration on read, so elements
		/// must only enter through the typed members below.
		/// </summary>
		private readonly IObjectList _arraylist = new ObjectList();

		#region Properties

		/// <summary>
		/// Indexer to an IMediaConfiguration in the list
		/// </summary>
		/// <param name="index">
		/// Position of the IMeaiConfiguration in the list
		/// </param>
		/// <returns>IMediaConfiguration at index position</returns>
		public IMediaConfiguration this[int index]
		{
			// The cast holds because every write path accepts only IMediaConfiguration.
			get { return (IMediaConfiguration) _arraylist[index]; }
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
		/// Constructor of MediaConfigurationList
		/// </summary>
		/// <param name="mediaConfigurations">
		/// (Optional) Constructs the list with an MediaConfiguration array for
		/// indexes 0 to mediaConfigurations.length
		/// </param>
		public MediaConfigurationList(params IMediaConfiguration[] mediaConfigurations)
		{
			// Calling with no arguments gives an empty array and an empty list. The array itself
			// must not be null, or foreach throws.
			foreach (IMediaConfiguration md in mediaConfigurations)
			{
				Add(md);
			}
		}

		#endregion Constructors

		/// <summary>
		/// Adds an element to the end of the list
		/// </summary>
		/// <param name="value">Object to add</param>
		public void Add(IMediaConfiguration value)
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
		public void Remove(IMediaConfiguration value)
		{
			_arraylist.Remove(value);
		}

		#region ICopyable members

		/// <summary>
		/// Gets a copy of this object
		/// </summary>
		/// <returns>A copy of this object</returns>
		public IMediaConfigurationList CopyTo()
		{
			// Each element is added as the result of its own CopyTo rather than by reference. A
			// null element would throw here.
			var list = new MediaConfigurationList(new IMediaConfiguration[0]);
			for (int i = 0; i < _arraylist.Count; i++)
			{
				list.Add(((IMediaConfiguration) _arraylist[i]).CopyTo());
			}
			return list;
		}

		#endregion ICopyable members

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// Entries are appended one after another with no separator between them.
			string text = "[ Medias configuration: ";
			for (int i = 0; i < _arraylist.Count; i++)
			{
				text += ((IMediaConfiguration) _arraylist[i]).ToString();
			}
			return text + "]";
		}
	}
}
