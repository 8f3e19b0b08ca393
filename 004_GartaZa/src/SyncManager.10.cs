using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nice.Com;
using Nice.Com.Protocol;
using Nice.Data.SqlClient;
using GartaZa.data.model.Asp;
using GartaZa.data.model.DataTable;
using GartaZa.data.model.Pos;

namespace GartaZa {
    public partial class SyncManager {
    }
}
