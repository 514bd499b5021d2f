// Namespaces that the plug-in's files import but take no type from; declared here so the imports resolve.
namespace GIS.GML.Import.Log.FullReport { }
namespace GIS.Gis { }
namespace GIS.Parser { }
namespace GIS.SHP.Import { }
namespace GIS.Shp.Common { }
namespace GIS.Shp.Export { }
namespace ZWGIS.GML.Import.Log { }
namespace ZWGIS.GML.ProjectionTransformer { }
namespace ZWGIS.Gis { }
namespace ZWLibrary.DisplayOrder { }
namespace ZW_Globals { }
namespace ZW_Maps.services.Drawers { }
namespace ZwSoft.ZwCAD.GraphicsInterface { }
namespace ZwSoft.ZwCAD.GraphicsSystem { }
namespace ZwSoft.ZwCAD.UI { }
