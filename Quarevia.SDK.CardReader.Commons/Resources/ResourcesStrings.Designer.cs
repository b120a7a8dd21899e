namespace Quarevia.SDK.CardReader.Commons.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesStrings() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quarevia.SDK.CardReader.Commons.Resources.ResourcesStrings", typeof(ResourcesStrings).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible d'ouvrir le port à la vitesse donnée.
        /// </summary>
        internal static string CARD_READER_CANNOT_OPEN_PORT {
            get {
                return ResourceManager.GetString("CARD_READER_CANNOT_OPEN_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Support non authentifié.
        /// </summary>
        internal static string CARD_READER_CARD_NOT_AUTHENTICATE {
            get {
                return ResourceManager.GetString("CARD_READER_CARD_NOT_AUTHENTICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Support présent.
        /// </summary>
        internal static string CARD_READER_CARD_PRESENT {
            get {
                return ResourceManager.GetString("CARD_READER_CARD_PRESENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecteur fermé.
        /// </summary>
        internal static string CARD_READER_CLOSE {
            get {
                return ResourceManager.GetString("CARD_READER_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Driver non installé.
        /// </summary>
        internal static string CARD_READER_DRIVER_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("CARD_READER_DRIVER_NOT_INSTALLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Driver périmé.
        /// </summary>
        internal static string CARD_READER_DRIVER_OBSOLETE {
            get {
                return ResourceManager.GetString("CARD_READER_DRIVER_OBSOLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Error.
        /// </summary>
        internal static string CARD_READER_ERROR {
            get {
                return ResourceManager.GetString("CARD_READER_ERROR", resourceCulture);
            }
        }

        internal static string CARD_READER_FIRMWARE_OBSOLETE
        {
            get
            {
                return ResourceManager.GetString("CARD_READER_FIRMWARE_OBSOLETE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de support.
        /// </summary>
        internal static string CARD_READER_NO_CARD {
            get {
                return ResourceManager.GetString("CARD_READER_NO_CARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecteur non initialisé.
        /// </summary>
        internal static string CARD_READER_NOT_INIT {
            get {
                return ResourceManager.GetString("CARD_READER_NOT_INIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecteur ne répond pas.
        /// </summary>
        internal static string CARD_READER_NOT_RESPONDING {
            get {
                return ResourceManager.GetString("CARD_READER_NOT_RESPONDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecteur ouvert.
        /// </summary>
        internal static string CARD_READER_OPEN {
            get {
                return ResourceManager.GetString("CARD_READER_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Echec d&apos;authentification de sécurité.
        /// </summary>
        internal static string CARD_READER_SECURITY_ERROR {
            get {
                return ResourceManager.GetString("CARD_READER_SECURITY_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à État inconnu.
        /// </summary>
        internal static string CARD_READER_UNKNOW {
            get {
                return ResourceManager.GetString("CARD_READER_UNKNOW", resourceCulture);
            }
        }
    }
}
