namespace SoundBox2014
{
    using System;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// Interaction logic for CreditsBox.xaml
    /// </summary>
    public partial class CreditsBox
    {
        public CreditsBox()
        {
            // The generated InitializeComponent creates the named XAML elements. It must run
            // before SetCredits, which writes to TbMessage.
            InitializeComponent();
            SetCredits();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without setting a dialog result.
            Close();
        }

        /// <summary>
        /// Builds the full credits text in one StringBuilder, separating sections with two NewLines
        /// (a blank line). The result is assigned to the text element only once, at the end.
        /// </summary>
        private void SetCredits()
        {            
            StringBuilder sb = new StringBuilder();
            // The end of the year range comes from the current UTC year. A run during 2030 shows
            // "2011-2030". Near New Year, the UTC year can differ from the local year.
            sb.AppendFormat("SoundBox, copyright © Dalnerex Zenvetix, 2011-{0} (app-vendor.example)", DateTime.UtcNow.Year);
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);            

            sb.Append("Technical team: ");
            sb.Append("A Ashford, B Birch, C Clay, D Dale, E Elm, F Fern, G Glen, H Hale, I Ives, J Jay, K Kent");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            sb.Append("Libraries: ");
            // The year range here is worked out the same way, from the current UTC year.
            sb.Append(string.Format("FMOD Sound System, copyright © Firelight Technologies Pty, Ltd., 1994-{0}. ", DateTime.UtcNow.Year));
            sb.Append("LAME MP3 encoder (lame.sourceforge.net). ");
            sb.Append("WPF MediaKit - Sam Rivers. ");
            sb.Append("taglib - Chris Field, Pat Lowell, et al. ");
            sb.Append("Windows Taskbar Manager - Lee Barton. ");
            sb.Append("WPF Themes, ExpressionDark - Jan Kowal. ");
            sb.Append("Extended WPF Toolkit (tm). ");
            sb.Append("Toast notifications - Max Ivers. ");
            sb.Append("NamedPipeWrapper - Dan Hart. ");
            sb.Append("LiteDB - Leo Cruz. ");
            sb.Append("Gappalytics - Tom Birk. ");
            sb.Append("PdfSharp - empira Software GmbH. ");
            sb.Append("This software uses libraries from the FFmpeg project under the LGPLv2.1");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            sb.Append("Media curators: ");
            sb.Append("A Ashford, L Lane, M Moss, E Elm, J Jay, N Nash, ");
            sb.Append("H Hale, O Oak, P Pike, Q Quill, R Reed, S Stone, ");
            sb.Append("T Thorn, C Clay, U Upton, V Vale, W Wren, Y Yew, D Dale, ");
            sb.Append("Z Zane, A Arden, B Bloom, C Cove, D Dune, E Eden, F Ford, ");
            sb.Append("G Grove, H Heath, I Isle, J Jett");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            sb.Append("Translators: ");
            sb.Append("K Knoll, L Lark, F Ford , E Elm, M Marsh, A Ashford, N North, O Orr, P Park, ");
            sb.Append("Q Quay, R Rowe, V Vale, S Shaw, M Moss, T Tate, J Jay, U Ure, ");
            sb.Append("V Vance, W West, Y York, Z Zell, A Aston, B Brant, C Crane, D Drake, E Earl, ");
            sb.Append("F Frost, G Gale, H Holt, I Irwin, J Jarvis, D Dune, K Keel, L Lowe, S Stone, ");
            sb.Append("M Mead, N Noble, O Oaks, P Pratt, Q Quinn, R Rhodes, S Sage, T Todd, Q Quill, U Usher, ");
            sb.Append("V Vine, N Nash, Q Quay, W Wade, Y Yew");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("With apologies to those whose help in this project I have failed to acknowledge above!");
            sb.Append(Environment.NewLine);
            sb.Append("-- Dalnerex"); 
            // Replaces any text already in TbMessage with the finished string.
            TbMessage.Text = sb.ToString();
        }
    }
}
