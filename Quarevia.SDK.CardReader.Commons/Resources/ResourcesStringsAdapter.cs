/*
 * Makes the internal ResourcesStrings lookups reachable from outside the assembly as public static
 * properties. Each getter forwards to the matching ResourcesStrings property, which asks the
 * shared ResourceManager for the key of the same name using ResourcesStrings.Culture. While that
 * culture is null, the ResourceManager uses the current thread's UI culture. No value is stored
 * here, so every read makes a new GetString call.
 */
namespace Quarevia.SDK.CardReader.Commons.Resources
{
    public class ResourcesStringsAdapter
    {
        /// <summary>
        /// The first read of any property here creates the ResourceManager inside ResourcesStrings;
        /// a key absent from the resources makes GetString return null rather than throw.
        /// </summary>
        public static string CARD_READER_CANNOT_OPEN_PORT
        {
            get
            {
                return ResourcesStrings.CARD_READER_CANNOT_OPEN_PORT;
            }
        }

        public static string CARD_READER_CARD_NOT_AUTHENTICATE
        {
            get
            {
                return ResourcesStrings.CARD_READER_CARD_NOT_AUTHENTICATE;
            }
        }

        public static string CARD_READER_CARD_PRESENT
        {
            get
            {
                return ResourcesStrings.CARD_READER_CARD_PRESENT;
            }
        }

        public static string CARD_READER_CLOSE
        {
            get
            {
                return ResourcesStrings.CARD_READER_CLOSE;
            }
        }

        public static string CARD_READER_DRIVER_NOT_INSTALLED
        {
            get
            {
                return ResourcesStrings.CARD_READER_DRIVER_NOT_INSTALLED;
            }
        }

        public static string CARD_READER_DRIVER_OBSOLETE
        {
            get
            {
                return ResourcesStrings.CARD_READER_DRIVER_OBSOLETE;
            }
        }

        public static string CARD_READER_ERROR
        {
            get
            {
                return ResourcesStrings.CARD_READER_ERROR;
            }
        }

        public static string CARD_READER_NO_CARD
        {
            get
            {
                return ResourcesStrings.CARD_READER_NO_CARD;
            }
        }

        public static string CARD_READER_NOT_INIT
        {
            get
            {
                return ResourcesStrings.CARD_READER_NOT_INIT;
            }
        }

        public static string CARD_READER_NOT_RESPONDING
        {
            get
            {
                return ResourcesStrings.CARD_READER_NOT_RESPONDING;
            }
        }

        public static string CARD_READER_OPEN
        {
            get
            {
                return ResourcesStrings.CARD_READER_OPEN;
            }
        }

        public static string CARD_READER_SECURITY_ERROR
        {
            get
            {
                return ResourcesStrings.CARD_READER_SECURITY_ERROR;
            }
        }

        public static string CARD_READER_UNKNOW
        {
            get
            {
                return ResourcesStrings.CARD_READER_UNKNOW;
            }
        }

        /// <summary>
        /// As with every property here, the name matches the key that ResourcesStrings passes to
        /// GetString, so renaming a resource key means changing both classes.
        /// </summary>
        public static string CARD_READER_FIRMWARE_OBSOLETE
        {
            get
            {
                return ResourcesStrings.CARD_READER_FIRMWARE_OBSOLETE;
            }
        }
    }
}
