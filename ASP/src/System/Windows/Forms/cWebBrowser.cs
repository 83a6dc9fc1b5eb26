/*
 * A WebBrowser subclass whose WndProc hands every message on to the base WndProc. Dispose releases
 * the component container only when disposing is true and the container exists.
 */
using System;
using System.Windows.Forms;


namespace System.Windows.Forms
{
    public class cWebBrowser : WebBrowser
    {
        private System.ComponentModel.IContainer components;
        public cWebBrowser()
        {
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
            }
            catch (Exception)
            {

            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
