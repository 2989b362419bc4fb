/*
 * Sends a HEAD request with the program's user-agent and reads the remote file's length and ETag
 * from the response headers without downloading the body. A missing Content-Length converts to 0,
 * and the ETag's surrounding quotes are trimmed. Any failure, including a missing ETag, is written
 * to the event log and rethrown as an ApplicationException carrying only a resource message.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    using System;
    using SoundBox.Core;
    using Models;

    internal static class FileHeaderRequest
    {
        public static FileHeaderData Get(Uri uri)
        {
            FileHeaderData result;

            try
            {
                using (var client = new ExWebClient())
                {
                    client.Method = "HEAD";
                    client.Headers.Add("user-agent", WebLoad.GetUserAgentString());
                    client.DownloadString(uri);
                    var headers = client.ResponseHeaders;

                    result = new FileHeaderData
                        {
                            Uri = uri,
                            Length = Convert.ToInt64(headers["Content-Length"]),
                            ETag = headers["ETag"].Trim('"')
                        };
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
                throw new ApplicationException(Properties.Resources.NO_GET_FILE_HEAD);
            }

            return result;
        }
    }
}
