/*
 * Chooses the support contact shown to users from the edition names that have been registered.
 * RegisterVersion marks the free edition for "Free" in any case, and the non-free edition for any
 * other non-empty name. Auto returns the Portal name only when just the free edition was
 * registered, and the support address otherwise. The v421, x4, Beta and NonFree properties always
 * return the support address.
 */
namespace UtilityCommon {
    public static class SupportURL {
        public static bool HasFree = false;
        public static bool HasNonFree = false;

        public static void RegisterVersion(string version) {
            // Null or empty names change neither flag.
            if(!string.IsNullOrEmpty(version)) {
                if(string.Compare(version, "Free", true) == 0) {
                    HasFree = true;
                } else {
                   HasNonFree = true;
                }
            }
        }

        public static string Portal {
            get { return "MyCentre"; }
        }

        public static string Support {
            get { return "support@vendor.example"; }
        }

        public static string v421 {
            get { return SupportURL.Support; }
        }

        public static string x4 {
            get { return SupportURL.Support; }
        }

        public static string Beta {
            get { return SupportURL.Support; }
        }

        public static string Free {
            get { return SupportURL.Portal; }
        }

        public static string NonFree {
            get { return SupportURL.Support; }

        }

        public static string Auto {
            get {
                // With nothing registered both flags are false, so Auto returns the support
                // address; once any non-free name is registered it stays the support address.
                if (HasFree && !HasNonFree) {
                    return SupportURL.Portal;
                } else {
                    return SupportURL.Support;
                }
            }
        }
    }
}
