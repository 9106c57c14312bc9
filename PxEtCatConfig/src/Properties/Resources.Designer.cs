namespace PxEtCatConfig.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("PxEtCatConfig.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap about {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("about"))); }
        }
        
        internal static global::System.Drawing.Bitmap disk_blue {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("disk_blue"))); }
        }
        
        internal static global::System.Drawing.Bitmap exit {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("exit"))); }
        }
        
        internal static global::System.Drawing.Bitmap folder_out {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("folder_out"))); }
        }
        
        internal static global::System.Drawing.Bitmap Silver2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Silver2"))); }
        }
        
        internal static global::System.Drawing.Bitmap Silver21 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Silver21"))); }
        }
    }
}
