/*
 * Holds the settings for placing markers and supplies the small providers plugged into them.
 * Minimum-distance checks decide whether a drawn marker fits its segment. Value providers give the
 * description text, either a fixed string or the layer of a selected entity.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGeo.Markers
{
    public class MarkerOptions
    {
        internal int Interval { get; set;}
        internal Type MinDist;
        internal IDescriptionValueProvider Value;
        internal string TextStyle;
        internal double TextSize;
        internal bool Rotate;
    }
    public class FixedMinDist : IMinDistProvider
    {
        double _mindist;
        public FixedMinDist(double mindist=0)
        {
            _mindist = mindist;
        }

        /// <summary>
        /// Accepts every marker regardless of its size.
        /// </summary>
        public bool Fits(MarkerDrawnEventArgs eventInfo)
        {
            return true;
        }
    }
    public class DescriptionLengthDistProvider : IMinDistProvider
    {
        public bool Fits(MarkerDrawnEventArgs eventInfo)
        {
            if(eventInfo.Drawn is MText)
            {
                // Works on a clone with the rotation zeroed, so the X extent equals the text's own
                // width. For example, text 12 units wide on a segment 10 units long does not fit.
                // Anything that is not MText always fits.
                var m = eventInfo.Drawn.Clone() as MText;
                m.Rotation = 0;
                var descriptionLength = m.GeomExtents.MaxPoint.X- m.GeomExtents.MinPoint.X;
                var availableLength = eventInfo.sp.DistanceTo(eventInfo.ep);
                
                if (descriptionLength > availableLength)
                {
                    return false;
                }
            }
            return true;
        }
    }
    public class SelecteditemLayer :IDescriptionValueProvider
    {
        string _layer;
        public string Get => _layer;

        public Entity Entity { set => _layer = value.Layer; }
    }
    public class FixedValueProvider : IDescriptionValueProvider
    {
        string value;
        public FixedValueProvider(string v)
        {
            value = v;
        }
        public string Get => value;

        public Entity Entity { set { } }
    }


}
