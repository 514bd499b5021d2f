/*
 * Holds three settings values; SetValues copies all three from another instance and, being
 * virtual, can be overridden to copy more.
 */
using Library;

namespace ZWGeo
{
    public class ZWGeo_Settings 
    {
        public double FM_Height { get; set; }
        public string FM_Prefix { get; set; }
        public string FM_Suffix { get; set; }
        public virtual void SetValues(ZWGeo_Settings sets)
        {
            this.FM_Height = sets.FM_Height;
            this.FM_Prefix = sets.FM_Prefix;
            this.FM_Suffix = sets.FM_Suffix;
        }
    }
}
