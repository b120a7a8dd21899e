using System;

using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// List of IMediaStructure
	/// </summary>
	public class MediaStructureList : IMediaStructureList
	{
		#region Constructors
		/// <summary>
		/// Storage is untyped. The indexer casts back to IMediaStructure, so only the typed members
		/// may add elements.
		/// </summary>
		private readonly IObjectList _arraylist = new ObjectList();

		#region Properties
		/// <summary>
		/// Indexer to an IMediaStructure in the list
		/// </summary>
		/// <param name="index">
		/// Position of the IMeaiStructure in the list
		/// </param>
		/// <returns>IMediaStructure at index position</returns>
		public IMediaStructure this[int index]
		{
			// The cast holds because every write path accepts only IMediaStructure.
			get { return (IMediaStructure) _arraylist[index]; }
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
		/// Constructor of MediaStructureList
		/// </summary>
		/// <param name="mediaStructures">
		/// (Optional) Constructs the list with an IMediaStructure array for
		/// indexes 0 to mediaStructures.length
		/// </param>
		public MediaStructureList(params IMediaStructure[] mediaStructures)
		{
			// With no arguments the list starts empty. An explicit null array makes foreach throw.
			foreach (IMediaStructure md in mediaStructures)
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
		public void Add(IMediaStructure value)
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
		public void Remove(IMediaStructure value)
		{
			_arraylist.Remove(value);
		}

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			string text = "[ Medias structure: ";
			for (int i = 0; i < _arraylist.Count; i++)
			{
				// Entries are appended with no separator between them.
				text += ((IMediaStructure) _arraylist[i]).ToString();
			}
			return text + "]";
		}
		#endregion Methods
	}
}
