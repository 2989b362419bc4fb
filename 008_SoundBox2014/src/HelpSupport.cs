/*
 * Opens the compiled help file that sits beside the executing assembly, optionally at a topic that
 * callers set beforehand in the static HelpTopicId.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SoundBox2014
{
    internal static class HelpSupport
    {
        public static int HelpTopicId { get; set; }

        public static void Launch()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string helpFileName = Path.Combine(dir, "SoundBox.chm");

            // If the help file is missing, nothing happens and no error is raised.
            if (File.Exists(helpFileName))
            {
                // 0 means no topic is selected and the help opens at its default page; any other
                // id is passed as an invariant-culture string.
                if (HelpTopicId == 0)
                {
                    Help.ShowHelp(null, helpFileName);
                }
                else
                {
                    Help.ShowHelp(null, helpFileName, HelpNavigator.TopicId, HelpTopicId.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
