/*
 * Keeps ManagerMediaConfiguration objects in insertion order on top of a private
 * ManagerObjectList, with every member forwarding straight to it. MediaConfigurationListWrapper
 * reads it through Count and the indexer.
 */
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// ManagerMediaConfigurationList contains a list of ManagerMediaConfiguration
    /// </summary>
    public class ManagerMediaConfigurationList
    {
        private readonly ManagerObjectList _arraylist = new ManagerObjectList();

        public ManagerMediaConfiguration this[int index]
        {
            get
            {
                // Only the typed Add and setter write to the private list, which is why the stored
                // item is cast back to ManagerMediaConfiguration.
                return (ManagerMediaConfiguration)_arraylist[index];
            }
            set
            {
                _arraylist[index] = value;
            }
        }
        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(ManagerMediaConfiguration value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerMediaConfiguration value)
        {
            _arraylist.Remove(value);
        }
    }
}
