// Stand-in for GoToMeeting's meetings REST API, not the real service: meetings are kept in memory and their
// ids assigned here. POST <prefix>G2M/rest/meetings creates a meeting from its JSON body; GET, PUT and DELETE
// <prefix>G2M/rest/meetings/{id} read, change and delete it; an unknown id answers 404. A call whose
// Authorization header is not "OAuth oauth_token=<token>" answers 401.
// Usage: mono GoToMeeting.exe http://localhost:8082/ <token>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

public static class GoToMeeting
{
    public static void Main(string[] args)
    {
        Dictionary<int, Dictionary<string, object>> meetings = new Dictionary<int, Dictionary<string, object>>();
        int lastId = 0;
        JavaScriptSerializer js = new JavaScriptSerializer();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(args[0]);
        listener.Start();
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string sId = path.Substring(path.LastIndexOf('/') + 1);
            object answer = null;
            int id;
            context.Response.StatusCode = 404;
            try
            {
                if (request.Headers["Authorization"] != "OAuth oauth_token=" + args[1])
                    context.Response.StatusCode = 401;
                else if (path.EndsWith("/G2M/rest/meetings") && request.HttpMethod == "POST")
                {
                    Dictionary<string, object> meeting = js.Deserialize<Dictionary<string, object>>(body);
                    id = ++lastId;
                    meeting["meetingid"] = id;
                    meeting["uniqueMeetingId"] = id;
                    meeting["joinURL"] = args[0] + "join/" + id;
                    meeting["maxParticipants"] = 26;
                    meetings[id] = meeting;
                    object conferenceCallInfo;
                    meeting.TryGetValue("conferencecallinfo", out conferenceCallInfo);
                    answer = new[] { new { joinURL = meeting["joinURL"], maxParticipants = meeting["maxParticipants"], uniqueMeetingId = id, conferenceCallInfo, meetingid = id } };
                    context.Response.StatusCode = 201;
                }
                else if (path.EndsWith("/G2M/rest/meetings/" + sId) && int.TryParse(sId, out id) && meetings.ContainsKey(id))
                {
                    context.Response.StatusCode = 204;
                    if (request.HttpMethod == "GET")
                    {
                        answer = new[] { meetings[id] };
                        context.Response.StatusCode = 200;
                    }
                    else if (request.HttpMethod == "PUT")
                        foreach (KeyValuePair<string, object> pair in js.Deserialize<Dictionary<string, object>>(body))
                            meetings[id][pair.Key] = pair.Value;
                    else if (request.HttpMethod == "DELETE")
                        meetings.Remove(id);
                    else
                        context.Response.StatusCode = 405;
                }
            }
            catch (Exception)
            {
                context.Response.StatusCode = 400;
            }
            if (answer != null)
            {
                byte[] buffer = Encoding.UTF8.GetBytes(js.Serialize(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            }
            context.Response.Close();
        }
    }
}
