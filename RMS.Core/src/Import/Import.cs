/*
 * Declares an import event handler delegate and the updtype enum.
 */
using System.Data.OleDb;
using System.ServiceModel;
using Excel;

namespace RMS.Import
{
    public delegate  void ImportEventHandler(object sender , evImportEventArgs e);
    /// <summary>
    /// With no explicit values, the members number from 0 in declared order, so PARTYMST is 0 and
    /// RMTL is 9.
    /// </summary>
    public enum updtype
    {
        PARTYMST,
        BRANCH,
        BRANCHFILE,
        DPBEN,
        DEPOSIT,
        COLLATRAL,
        NETPOS,
        ADJUSTMENT,
        UNRELEASED,
        RMTL
    }
}
