// Stands in for the InternetTime SNTP client plugin. TimeSynchronizer only declares a field of
// this type and never calls it, so the class has no members.
namespace InternetTime
{
    public class SNTPClient
    {
    }
}
