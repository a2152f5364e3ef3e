namespace outlook2jira.RemoteClient
{
    /// <summary>
    /// Calls that the windows make on the tracker server.
    /// </summary>
    public interface IJiraRemoteClient
    {
        JiraUser GetUser(string user, string password, string url);
        ServerInfo GetServerInfo(string user, string password, string url);
        JiraSession GetJiraSession();
    }
}
