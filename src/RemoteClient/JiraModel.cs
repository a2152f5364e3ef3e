using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace outlook2jira.RemoteClient
{
    /// <summary>
    /// A tracker user, as /rest/api/2/user returns it.
    /// </summary>
    [DataContract]
    public class JiraUser
    {
        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }
        [DataMember(Name = "emailAddress")]
        public string EmailAddress { get; set; }
    }

    /// <summary>
    /// The server's version and deployment type, as /rest/api/2/serverInfo returns them.
    /// </summary>
    [DataContract]
    public class ServerInfo
    {
        [DataMember(Name = "version")]
        public string Version { get; set; }
        [DataMember(Name = "deploymentType")]
        public string DeploymentType { get; set; }
    }

    /// <summary>
    /// The cookies, name to value, that the server set when the session was opened.
    /// </summary>
    public class JiraSession
    {
        public Dictionary<String, String> cookies = new Dictionary<String, String>();
    }

    /// <summary>
    /// Summary, description and custom field values for a new issue.
    /// </summary>
    public class IssueFields
    {
        public string Summary { get; set; }
        public string Description { get; set; }
        public List<CustomField> CustomField { get; set; } = new List<CustomField>();
    }

    public class CustomField
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
