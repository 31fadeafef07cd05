/*
 * Filter signature: returns whether a pre-selected entity may be selected.
 */
namespace MELDERIA.TubePipe.Selection
{
    public delegate bool IsValidForSelection(object PreSelectEntity);
}
