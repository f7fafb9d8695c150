/*
 * Shows help topics as a tree beside a browser pane. Topics come either from an XML string passed
 * to ShowXml, or from a URL that ShowUrl hands to a worker thread. That thread downloads the XML
 * and marshals it back to the UI thread through Invoke. BindHelp builds the tree recursively
 * through AddNodes and stores each topic's plain text in the node's Tag. Selecting a node renders
 * its title and HTML-encoded text into the browser body. ShowUrl must run before the form loads,
 * because the download thread is started from the Load event.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Threading;

namespace telraRen.Cob
{
    /// <summary>
    ///  用WebBrower展示帮助类
    /// </summary>
    public partial class HelpFm : Form
    {
        public HelpFm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the URL that ShowUrl stores and LoadHelpData reads on the worker thread. ShowXml's
        /// parameter of the same name hides it, so ShowXml leaves this field unchanged.
        /// </summary>
        private string _PName = "";
        /// <summary>
        /// Builds the tree synchronously. Here _PName is the XML text itself, not a URL. LoadXml
        /// throws on malformed text, and nothing here catches it.
        /// </summary>
        public void  ShowXml(string _Titile,string _PName,int _Height)
        {
            this.SetupWindow(_Titile, _Height);
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, the parser does not fetch external DTDs or entities referenced
            // by the text.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(_PName);
            BindHelp(xmlDoc);
        }

        public void ShowUrl(string _Titile, string _Url, int _Height)
        {
            SetupWindow(_Titile, _Height);
            _PName = _Url;
            // The label covers the still-hidden split container until BindHelp or ShowNoHelp runs.
            lblLoading.Visible = true;
            Thread tst = new Thread(LoadHelpData);
            tst.Priority = ThreadPriority.Normal;tst.IsBackground = false;
            // Started once the window has its handle, so the loader's Invoke can deliver the result.
            this.Load += delegate { tst.Start(); };
        }




        /// <summary>
        /// Caps the height at 500: 350 stays 350, while 800 becomes 500. Once the {ViewSite}
        /// placeholder has been replaced, later calls leave the link text unchanged.
        /// </summary>
        private void SetupWindow(string _Titile,int _Height)
        {
            this.Text = _Titile;
            if(_Height >500)
            {
              _Height=500;
            }
            this.Height=_Height;
            llUrl.Text = llUrl.Text.Replace("{ViewSite}", SoftwareActivation.SoftwareCheck.SiteName);
        }

       /// <summary>
       /// Runs on the worker thread: fetches the URL as UTF-8, parses the returned aEXuW0LsOg text
       /// as XML, and has the UI thread bind it. Any exception, whether from the request or the
       /// parse, lands in catch and shows the no-help message the same way.
       /// </summary>
       private void LoadHelpData()
        {

            try
            {
                MethodInvoker update = null;
                Encoding tmpcode = Encoding.UTF8;
                Web.Http.HttpSession tmp = new Web.Http.HttpSession(tmpcode);
                ActivationStatus.ActivationInfo gc = tmp.Get(_PName);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(gc.aEXuW0LsOg);
            
                // Controls may only be touched on the UI thread, so the binding is marshalled
                // through Invoke, which blocks this thread until the delegate has run.
                if (this.InvokeRequired)
                {
                    if (update == null)
                    {
                        update = delegate()
                        {
                            this.BindHelp(xmlDoc);

                        };
                    }
                    this.Invoke(update);
                    
                }
            }
            catch
            {
                MethodInvoker update = null;
                if (this.InvokeRequired)
                {
                    if (update == null)
                    {
                        update = delegate()
                        {
                           ShowNoHelp();

                        };
                    }
                    this.Invoke(update);

                }
            }
 
        }


        /// <summary>
        /// The tree is not cleared, so each call appends nodes. Selecting the first top-level node
        /// raises AfterSelect, which shows that node's text.
        /// </summary>
        private void BindHelp(XmlDocument document)
        {
            AddNodes(null, document.DocumentElement);
            lblLoading.Visible = false;
            // This must come before the selection, because treDef_AfterSelect ignores events while
            // the tree is hidden.
            scDef.Visible = true;
            if (treDef.Nodes.Count > 0)
            {
                treDef.SelectedNode = treDef.Nodes[0];
            }
        }

        /// <summary>
        /// Each child XmlNode becomes a tree node titled by its "title" attribute. A child without
        /// that attribute, or a text node, has no title to read and throws. "n" children are topics
        /// whose text goes into Tag. "f" children are folders whose own children are added
        /// recursively.
        /// </summary>
        private void AddNodes(TreeNode parentNode, XmlNode parentXmlNode)
        {
            
            for (int i = 0; i < parentXmlNode.ChildNodes.Count; i++)
            {
                TreeNode xTreeNode = new TreeNode();
                XmlNode xmlNode = parentXmlNode.ChildNodes[i];
                xTreeNode.Text = xmlNode.Attributes["title"].Value;
                if (parentNode != null)
                {
                    parentNode.Nodes.Add(xTreeNode);
                }
                else
                {
                    treDef.Nodes.Add(xTreeNode);
                }
                if (xmlNode.Name == "n")
                {
                    // Without an icon attribute, the separate "n" and "n2" images mark normal and
                    // selected states. With one, the same imgs key serves both states.
                    if (xmlNode.Attributes["icon"] == null)
                    {
                        xTreeNode.ImageKey = "n";
                        xTreeNode.SelectedImageKey = "n2";
                    }
                    else
                    {
                        string tmpmsg = xmlNode.Attributes["icon"].Value;
                        xTreeNode.ImageKey = tmpmsg;
                        xTreeNode.SelectedImageKey = tmpmsg;
                        // For a "history" topic with a non-empty OemVersion, the XML node's text
                        // is rewritten through FormatHistory before it is copied into Tag.
                        if (tmpmsg == "history" && SoftwareActivation.SoftwareCheck.OemVersion != "")
                        {
                            VersionHistory.VersionHistoryFormatter g25 = new VersionHistory.VersionHistoryFormatter();
                            xmlNode.InnerText=g25.FormatHistory(xmlNode.InnerText, SoftwareActivation.SoftwareCheck.OemVersion);
                         
                        }


                        }
                    // Folders get no Tag, so selecting a folder leaves the current content in
                    // place.
                    xTreeNode.Tag = xmlNode.InnerText;

                }
                if (xmlNode.Name == "f")
                {
                    xTreeNode.ImageKey = "f"; xTreeNode.SelectedImageKey = "f";
                    // The recursion runs first, so the folder's children exist by the time it is
                    // expanded.
                    AddNodes(xTreeNode, xmlNode);
                    bool expand=true;
                    // Folders expand by default. Only the exact value "0" keeps one collapsed;
                    // "no", for example, still expands.
                    if (xmlNode.Attributes["expand"] != null)
                    {
                        if (xmlNode.Attributes["expand"].Value == "0")
                        {
                            expand = false;
                        }
                    }
                    if (expand)
                    {
                        xTreeNode.Expand();
                    }
                    

                }

            }
        }

        /// <summary>
        /// Title and content are HTML-encoded, so any markup shows literally, and CRLF becomes
        /// &lt;br /&gt; afterwards. For example, "a&lt;b\r\nc" becomes "a&amp;lt;b&lt;br /&gt;c". A
        /// lone "\n" stays a plain newline.
        /// </summary>
        private void ShowContent(string _titile,string _Content)
        {
            string str = "";
            // No document yet (the blank page still loading): webDef_DocumentCompleted shows the
            // selected node once it is there.
            if (webDef.Document != null && webDef.Document.Body != null)
            {
                 
                str += "<span style=\"color: #003300; font-size: 11pt;\"><strong>"+System.Net.WebUtility.HtmlEncode(_titile)+"</strong></span><hr style=\"height:1px;\">";
                str += "<span style=\"line-height: 20pt;font-size: 11pt;\">" + System.Net.WebUtility.HtmlEncode(_Content).Replace("\r\n", "<br />")+"</span>";
                webDef.Document.Body.InnerHtml = str;
            }
        
        }
        private void HelpFm_Load(object sender, EventArgs e)
        {
          
        }

        private void treDef_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // treDef.Visible also reflects its parent scDef, so selections made before BindHelp
            // reveals the container are ignored.
            if (!treDef.Visible)
            {
                return;
            }

            TreeNode xnode = e.Node;
            if (xnode != null && xnode.Tag != null)
            {
                ShowContent(xnode.Text,xnode.Tag.ToString());
            }

        }

        private void webDef_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The blank page may finish loading after BindHelp has already selected a node.
            // Replaying that selection fills the newly available body. Other URLs are ignored.
            if (e.Url.ToString()=="about:blank" && treDef.SelectedNode != null)
            {
                
                this.treDef_AfterSelect(null, new TreeViewEventArgs(treDef.SelectedNode));
            }

        }

        private void llUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the link text that SetupWindow filled in with the site name.
            Helpers.Assist.OpenInBrowser(llUrl.Text);
        }

        private void ShowNoHelp()
        {
            // Reuses the loading label; the split container stays hidden.
            lblLoading.Text = "暂时没有可用的帮助信息.";
            lblLoading.Visible = true;
        }
    }
}
