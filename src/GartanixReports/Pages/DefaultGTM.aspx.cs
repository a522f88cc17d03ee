/*
 * Sends a hand-built HTTP request through PostXMLRequest, with URL, method, content type and body
 * taken from text boxes, and shows the raw reply in ResponseGTM. The four button handlers do the
 * same thing, except that the create-meeting handler also tries to parse the reply as a JSON array
 * of meetings and appends the first meeting's fields. PostXMLRequest never throws: on any failure
 * its out text is the exception message.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.Script.Serialization;

public partial class DefaultGTM : System.Web.UI.Page
{
    //GTM
    public class GTMResponse
    {
        public CreateMeetingResponse[] CMResponse;
    }
    /// <summary>
    /// JavaScriptSerializer fills these public fields from JSON members of the same names; every
    /// value is kept as a string.
    /// </summary>
    public class CreateMeetingResponse
    {
        public string joinURL;
        public string maxParticipants;
        public string uniqueMeetingId;
        public string conferenceCallInfo;
        public string meetingid;
    }

    protected void ButtonGTMCM_Click(object sender, EventArgs e)
    {
        string sResponse = "";
 

        PostXMLRequest(URLGTM.Text, MethodGTM.Text, ContentTypeGTM.Text, RequestGTM.Text, out sResponse);
        ResponseGTM.Text = sResponse;
       
        // If the reply is not a JSON array of these objects, the exception is swallowed and
        // ResponseGTM keeps only the raw reply text.
        try
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            CreateMeetingResponse[] oMeetings = js.Deserialize<CreateMeetingResponse[]>(sResponse);

            if (oMeetings != null && oMeetings.Length > 0)
            {
                ResponseGTM.Text = ResponseGTM.Text + '\n';
                ResponseGTM.Text = ResponseGTM.Text + oMeetings[0].joinURL + '\n';
                ResponseGTM.Text = ResponseGTM.Text + oMeetings[0].maxParticipants + '\n';
                ResponseGTM.Text = ResponseGTM.Text + oMeetings[0].uniqueMeetingId + '\n';
                ResponseGTM.Text = ResponseGTM.Text + oMeetings[0].conferenceCallInfo + '\n';
                ResponseGTM.Text = ResponseGTM.Text + oMeetings[0].meetingid + '\n';
            }
        }
        catch
        {
        }
    }

    protected void ButtonGTMDM_Click(object sender, EventArgs e)
    {
        //DeleteMeetingResponse
        string sResponse = "";


        PostXMLRequest(URLGTM.Text, MethodGTM.Text, ContentTypeGTM.Text, RequestGTM.Text, out sResponse);
        ResponseGTM.Text = sResponse;
    }

    protected void ButtonGTMGM_Click(object sender, EventArgs e)
    {
        //GetMeetingResponse
        string sResponse = "";


        PostXMLRequest(URLGTM.Text, MethodGTM.Text, ContentTypeGTM.Text, RequestGTM.Text, out sResponse);
        ResponseGTM.Text = sResponse;
    }


    protected void ButtonGTMUM_Click(object sender, EventArgs e)
    {
        string sResponse = "";

        PostXMLRequest(URLGTM.Text, MethodGTM.Text, ContentTypeGTM.Text, RequestGTM.Text, out sResponse);
        ResponseGTM.Text = sResponse;
    }

    public bool PostXMLRequest(string sWebExXMLURL, string sMethod, string sContentType, string sRequest, out string sResponse)
    {
        try
        {
            System.Net.HttpWebRequest oHTTPRequest = (System.Net.HttpWebRequest)WebRequest.Create(sWebExXMLURL);
            oHTTPRequest.Method = sMethod;
            oHTTPRequest.ContentType = sContentType;
            // The length counts UTF-8 bytes, matching the StreamWriter below, whose default
            // encoding is UTF-8; a character count would differ for non-ASCII bodies.
            oHTTPRequest.ContentLength = Encoding.UTF8.GetByteCount(sRequest);
            oHTTPRequest.Accept = "application/json";
            // The token comes from the GTMAccessToken app setting and is sent as an OAuth header
            // on every call.
            oHTTPRequest.Headers.Add("Authorization", "OAuth oauth_token=" + System.Configuration.ConfigurationSettings.AppSettings["GTMAccessToken"]);
           
            // An empty body opens no request stream, so such calls send only headers.
            if (sRequest.Length > 0)
            {
                StreamWriter stOut = new StreamWriter(oHTTPRequest.GetRequestStream());
                stOut.Write(sRequest);
                stOut.Close();
            }

            System.Net.HttpWebResponse oHTTPResponse = (System.Net.HttpWebResponse)oHTTPRequest.GetResponse();

            Stream oResponseStream = oHTTPResponse.GetResponseStream();
            StreamReader oStreamReader = new StreamReader(oResponseStream);
            sResponse = oStreamReader.ReadToEnd();

            oHTTPResponse.Close();

            return true;
        }
        catch (Exception ex)
        {
            // Callers ignore the return value, so this message is what the user sees in
            // ResponseGTM.
            sResponse = ex.Message;
            return false;
        }
    }





}
