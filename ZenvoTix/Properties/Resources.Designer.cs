namespace ZenvoTix.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ZenvoTix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap EmptyPanelWide => (global::System.Drawing.Bitmap)ResourceManager.GetObject("EmptyPanelWide");

        internal static global::System.Drawing.Bitmap FENVONIA_LOGO => (global::System.Drawing.Bitmap)ResourceManager.GetObject("FENVONIA_LOGO");

        internal static global::System.Drawing.Bitmap login => (global::System.Drawing.Bitmap)ResourceManager.GetObject("login");

        internal static global::System.Drawing.Icon MANAGEMENT => (global::System.Drawing.Icon)ResourceManager.GetObject("MANAGEMENT");

        internal static global::System.Drawing.Bitmap userID => (global::System.Drawing.Bitmap)ResourceManager.GetObject("userID");
    }
}
