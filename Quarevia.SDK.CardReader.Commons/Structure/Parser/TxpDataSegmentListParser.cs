/*
 * Turns an INI-formatted byte buffer into a list of TXP data segments. Parse walks sections
 * S_INFO1, S_INFO2 and so on. For each one whose S_TYPE is DATA, it builds a TxpDataSegment from
 * the section's numeric settings and stamp lines, plus data bytes from the matching S_DATAn
 * section. Section and key lookups go through IniFile, so their case does not matter.
 */
using System;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Exceptions;

namespace Quarevia.SDK.CardReader.Commons.Structure.Parser
{
    public class TxpDataSegmentListParser : ITxpDataSegmentListParser
    {

        public TxpDataSegmentList Parse(byte[] structure)
        {
            var file = new IniFile(structure);

            var indexInfo = 0;
            var dataSegmentList = new TxpDataSegmentList();
            while (true)
            {
                // Numbering starts at 1 and must be contiguous, because a gap ends parsing before
                // any later section is read.
                indexInfo++;
                var type = file.IniReadValue("S_INFO" + indexInfo, "S_TYPE");

                // IniReadValue returns an empty string when the section is absent or S_TYPE is
                // blank; a section lacking the S_TYPE key throws ConfigurationException out of
                // Parse.
                if (type == string.Empty)
                    return dataSegmentList;

                // Any other type adds nothing but still moves on to the next index.
                switch (type)
                {
                    case "DATA":
                        {
                            var dataLen = file.IniReadValue("S_INFO" + indexInfo, "S_DATA_LEN");
                            var number = file.IniReadValue("S_INFO" + indexInfo, "S_NUM");
                            var organisationLevel = file.IniReadValue("S_INFO" + indexInfo, "S_OL");
                            var crypt = file.IniReadValue("S_INFO" + indexInfo, "S_CRYPT");
                            var writeCondition = file.IniReadValue("S_INFO" + indexInfo, "S_WRC");
                            var read = file.IniReadValue("S_INFO" + indexInfo, "S_RD");
                            var dataWriteProtection = file.IniReadValue("S_INFO" + indexInfo, "S_DATA_WRP");

                            // Each value is parsed as a decimal number: an empty or non-numeric
                            // value throws FormatException, and one outside the target type's
                            // range throws OverflowException.
                            var segment = new TxpDataSegment
                                          {
                                              Type = 0x40,
                                              //S_TYPE == DATA, 
                                              DataLength = Convert.ToInt16(dataLen),
                                              //S_DATA_LEN
                                              SegmentNumber = Convert.ToByte(number),
                                              //S_NUM
                                              OrganisationLevel = Convert.ToByte(organisationLevel),
                                              //S_OL 
                                              Crypt = Convert.ToByte(crypt),
                                              //S_CRYPT 
                                              WriteCondition = Convert.ToByte(writeCondition),
                                              //S_WRC
                                              ReadDisable = Convert.ToByte(read),
                                              //S_RD
                                              DataWriteProtection = Convert.ToByte(dataWriteProtection)
                                              //S_DATA_WRP 
                                          };


                            // Build stamp
                            segment.Stamp = new byte[segment.OrganisationLevel];

                            // Reads one stamp byte per organisation level from keys S0000, S0001
                            // and so on, so for i = 3 the key is S0003; a missing key throws,
                            // since only the data loop catches ConfigurationException.
                            for (var i = 0; i < segment.OrganisationLevel; i++)
                            {
                                var stamps = file.IniReadValue("S_INFO" + indexInfo, "S" + StringUtility.Format("{0:0000}", i)).Split('|');
                                // A line with fewer than nine '|'-separated fields leaves that
                                // stamp byte at 0.
                                if (stamps.Length < 9)
                                    continue;

                                segment.Stamp[i] = ConvertString.HexStringToByte(stamps[8].Substring(2, 2));
                            }

                            // Build data
                            var dataIn = string.Empty;
                            var dataIndex = 0;
                            try
                            {
                                // Reads A0000, A0001 and so on until a line has fewer than nine
                                // fields or a key is missing, which the catch below absorbs; an
                                // absent S_DATAn section splits into one field and stops the loop
                                // at once.
                                while (true)
                                {
                                    var data = file.IniReadValue("S_DATA" + indexInfo, "A" + StringUtility.Format("{0:0000}", dataIndex)).Split('|');
                                    if (data.Length < 9)
                                        break;

                                    // Keeps characters 2 and 3 of the ninth field, so a field xx3F
                                    // contributes 3F; a field shorter than four characters throws
                                    // ArgumentOutOfRangeException, which is not caught.
                                    var byteHex = data[8].Substring(2, 2);
                                    // The value ut is written as the byte 00.
                                    if (byteHex == "ut") 
                                        byteHex = "00";
                                    dataIn += byteHex;
                                    dataIndex++;
                                }
                            }
                            catch (ConfigurationException){}

                            // Data's length comes from the entries read, not from S_DATA_LEN.
                            segment.Data = dataIn == string.Empty ? new byte[0] : ConvertString.HexToByteArray(dataIn);

                            dataSegmentList.Add(segment);
                            break;
                        }
                }
            }
        }
    }
}
