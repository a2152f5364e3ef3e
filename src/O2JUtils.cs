namespace outlook2jira
{
    /// <summary>
    /// Helper class of the add-in; ConfigLogin creates one and calls nothing on it yet.
    /// </summary>
    public class O2JUtils
    {
    }
}
