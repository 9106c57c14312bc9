using System;
using System.Drawing;
using System.Windows.Forms;

namespace PxGraph
{
    public partial class Graph 
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Graph
            // 
            this.Name = "Graph";
            this.Size = new System.Drawing.Size(250, 150);
            this.MouseLeave += new System.EventHandler(this.Graph_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Graph_MouseMove);
            this.Resize += new System.EventHandler(this.Graph_Resize);
            this.MouseEnter += new System.EventHandler(this.Graph_MouseEnter);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
