/*
 * A cell of a BlTable. The interfaces name it as a type only; no caller uses a member of it.
 */
public class BlTableCell
{
}
