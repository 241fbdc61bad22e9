/*
 * Holds the data for one entry: a name key, key art, a variable value, a bundle, an optional
 * variable name, a DLC flag and per-platform product IDs, of which GetOutfitProductID returns only
 * the Steam one.
 */
using _15C6DD6D9;

namespace JALVEVIA
{
    public class T_50C082ED : T_5F9933AE
    {
        public string nameKey { get; set; }
        public string keyArt { get; set; }
        public int variableValue { get; set; }
        public string bundleName { get; set; }
        public string optionalVarName { get; set; }
        public bool dlc { get; set; }
        public string prodIdXB { get; set; }
        public string prodIdPS4 { get; set; }
        public string prodIdSteam { get; set; }

        public string GetOutfitProductID()
        {
            return prodIdSteam;
        }
    }
}
