// Namespaces that the page's using lines name and that hold nothing it needs.
namespace Jalsano.TDS.BusinessLayer.CacheManager { }
namespace Jalsano.TDS.BusinessLayer.SimpleFacades { }
namespace Jalsano.WebLicense.BusinessLayer.Facade { }
namespace Jalsano.TDS.Facade { }
namespace Jalsano.FriendlyPrint { }
namespace Jalsano.FileBuilder.TDS { }
namespace Jalsano.ReportTools { }
namespace Jalsano.DataAccess.v2 { }
