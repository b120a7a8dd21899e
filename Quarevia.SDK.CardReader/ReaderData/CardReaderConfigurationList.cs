using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.ReaderData
{
    /// <summary>
    /// This class inherits from the ICardReaderConfigurationList interface
    /// It represents an ordered collection of ICardReaderConfiguration objects 
    /// </summary>
    public class CardReaderConfigurationList : ICardReaderConfigurationList
    {
        #region Members

        /// <summary>
        /// Holds ICardReaderConfiguration values in an untyped list; the public methods only accept
        /// that type, so the casts below hold.
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CardReaderConfigurationList class contains the elements copied from the specified collection and has sufficient capacity to accommodate the number of elements copied.
        /// </summary>
        /// <param name="cardReaderConfigurations">The collection whose elements are copied to the new list.</param>
        public CardReaderConfigurationList(params ICardReaderConfiguration[] cardReaderConfigurations)
        {
            // With no arguments the params array is empty and the list starts empty. Null elements
            // are added as they are.
            foreach (ICardReaderConfiguration configuration in cardReaderConfigurations)
            {
                Add(configuration);
            }
        }

        #endregion Constructors

        #region Indexers

        /// <summary>
        /// Gets or sets  the object at the specified index
        /// </summary>
        /// <param name="index">zero-based index of the element to get or set</param>
        /// <returns>The element at the index referenced in parameter</returns>
        public ICardReaderConfiguration this[int index]
        {
            // The index must be in 0..Count-1; the setter replaces an existing element and cannot
            // append.
            get { return (ICardReaderConfiguration)_arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        #endregion Indexers

        #region PublicMethods

        /// <summary>
        /// Adds an object to the CardReaderConfigurationList
        /// </summary>
        /// <param name="value">The ICardReaderConfiguration</param>
        public void Add(ICardReaderConfiguration value)
        {
            _arraylist.Add(value);
        }

        /// <summary>
        /// Removes all elements from the CardReaderConfigurationList
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Removes an object from the CardReaderConfigurationList
        /// </summary>
        /// <param name="value">Specifies the object to remove from the CardReaderConfigurationList</param>
        public void Remove(ICardReaderConfiguration value)
        {
            // Removes the first element equal to value, and does nothing if none is.
            // CardReaderConfiguration does not override Equals, so for it this means the same
            // instance.
            _arraylist.Remove(value);
        }

        /// <summary>
        /// Gets an CardReaderConfigurationList containing copies of objects in the CardReaderConfigurationList
        /// </summary>
        /// <returns>An CardReaderConfigurationList containing copies of the CardReaderConfigurationList</returns>
        public ICardReaderConfigurationList CopyTo()
        {
            // Order is kept. Each element must be non-null, since its own CopyTo is called.
            CardReaderConfigurationList copyList = new CardReaderConfigurationList();
            for (int i = 0; i < _arraylist.Count; i++)
            {
                copyList.Add(((ICardReaderConfiguration)_arraylist[i]).CopyTo());
            }
            return copyList;
        }

        /// <summary>
        /// Gets the number of elements contained in the CardReaderConfigurationList
        /// </summary>
        public int Count
        {
            get { return _arraylist.Count; }
        }

        /// <summary>
        /// Returns a string that represents the CardReaderConfigurationList
        /// </summary>
        /// <returns>The string that represents the CardReaderConfigurationList</returns>
        public override string ToString()
        {
            string str = "[ Card reader configuration: ";
            for (int i = 0; i < _arraylist.Count; i++)
            {
                // Elements are appended with no separator: with entries A and B the result is "[
                // Card reader configuration: AB]", and an empty list gives "[ Card reader
                // configuration: ]".
                str += ((ICardReaderConfiguration)_arraylist[i]).ToString();
            }
            return str + "]";
        }
        #endregion PublicMethods
    }
}
