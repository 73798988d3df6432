/*
 * The table that BlITableUser answers for. The interfaces name it as a type only; no caller uses a
 * member of it.
 */
public class BlTable
{
}
