using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nice.Com;
using GartaZa.data.model.Asp;
using GartaZa.data.model.DataTable;
using GartaZa.data.model.Pos;

namespace GartaZa {
    public partial class SyncManager {
    }
}
