/// <summary>
/// One row of the printed budget table. The exporter only keeps the row lists (for tiles and for
/// other goods); the page builder that would fill them is not part of this build.
/// </summary>
public class BudgetItem
{
}
