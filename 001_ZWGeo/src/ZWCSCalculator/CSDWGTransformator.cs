/*
 * Declares the internal class CSDWGTransformator, which has no fields or methods.
 */
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWCSCalculator
{ 
    class CSDWGTransformator
    {
        
    }
}
