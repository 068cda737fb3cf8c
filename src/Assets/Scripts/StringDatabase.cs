// The lobby's name for the local string table
public class StringDatabase : LocalStringDatabase
{
}
