/*
 * Declares two delegates: one taking no arguments, one taking an integer progress value.
 */
namespace RMS.UI.Master
{
    public delegate void GenRefreshMyGrid();
    delegate void setProgressbar(int progress);
}
