using System;

using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// List of IMediaTypeStructureList
	/// </summary>
	public class MediaTypeStructureList : IMediaTypeStructureList
	{
		#region Constructors
		/// <summary>
		/// Storage is untyped. The indexer casts back to IMediaTypeStructure, so only the typed
		/// members may add elements.
		/// </summary>
		private readonly IObjectList _arraylist = new ObjectList();

		#region Properties
		/// <summary>
		/// Indexer to an IMediaTypeStructure in the list
		/// </summary>
		/// <param name="index">
		/// Position of the IMediaTypeStructure in the list
		/// </param>
		/// <returns>IMediaTypeStructure at index position</returns>
		public IMediaTypeStructure this[int index]
		{
			// The cast holds because every write path accepts only IMediaTypeStructure.
			get { return (IMediaTypeStructure) _arraylist[index]; }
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
		
		/// <summary>
		/// Constructor of MediaTypeStructureList
		/// </summary>
		/// <param name="mediaTypeStructures">
		/// (Optional) Constructs the list with an IMediaTypeStructure array for
		/// indexes 0 to mediaStructures.length
		/// </param>
		public MediaTypeStructureList(params IMediaTypeStructure[] mediaTypeStructures)
		{
			// With no arguments the list starts empty. An explicit null array makes foreach throw.
			foreach (IMediaTypeStructure md in mediaTypeStructures)
			{
				Add(md);
			}
		}

		#endregion Constructors
		
		#region Methods
		/// <summary>
		/// Adds an element to the end of the list
		/// </summary>
		/// <param name="value">Object to add</param>
		public void Add(IMediaTypeStructure value)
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
		public void Remove(IMediaTypeStructure value)
		{
			_arraylist.Remove(value);
		}

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			string text = "[ Medias type structure: ";
			for (int i = 0; i < _arraylist.Count; i++)
			{
				// A separator follows every entry, including the last, e.g. "[ Medias type
				// structure: A, B, ]".
				text = text + ((IMediaTypeStructure) _arraylist[i]) + ", ";
			}
			return text + "]";
		}
		#endregion Methods
	}
}
