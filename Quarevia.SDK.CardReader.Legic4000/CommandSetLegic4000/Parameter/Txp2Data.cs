/*
 * Holds the identification data for one transponder: UID, radio standard, ATS, ATS historical
 * bytes, and integer SAK, ATQA and MCC values. The constructor sets the three integers to -1, so
 * -1 marks a value that was never assigned and keeps it apart from a genuine zero. The byte-array
 * properties stay null until assigned.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    public class Txp2Data
    {
        /// <summary>
        /// Backing fields for Sak, Atqa and Mcc; the properties add no range checks, so any int,
        /// including -1, can be stored.
        /// </summary>
        private int _sak;
        private int _atqa;
        private int _mcc;

        public byte[] Uid
        {
            get;
            set;
        }

        public RfStd RfStd
        {
            get;
            set;
        }

        #region Sak

        public int Sak
        {
            get
            {
                return _sak;
            }
            set
            {
                _sak = value;
            }
        }
        #endregion
        #region Atqa

        public int Atqa
        {
            get
            {
                return _atqa;
            }
            set
            {
                _atqa = value;
            }
        }
        #endregion

        public byte[] Ats
        {
            get;
            set;
        }

        public byte[] AtsHistoricalBytes
        {
            get;
            set;
        }


        #region Mcc
        public int Mcc
        {
            get
            {
                return _mcc;
            }
            set
            {
                _mcc = value;
            }
        }
        #endregion

        public Txp2Data()
        {
            Sak = -1;
            Atqa = -1;
            Mcc = -1;
        }
    }
}
