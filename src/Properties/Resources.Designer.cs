namespace MyNote.Properties {
    
    /// <summary>
    ///   Strongly-typed resource class for resources.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MyNote.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap BarBrushSizeBackground {
            get {
                object obj = ResourceManager.GetObject("BarBrushSizeBackground", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BarBrushSizeSlider {
            get {
                object obj = ResourceManager.GetObject("BarBrushSizeSlider", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BarColor {
            get {
                object obj = ResourceManager.GetObject("BarColor", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BarStyle {
            get {
                object obj = ResourceManager.GetObject("BarStyle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BarStyleSize {
            get {
                object obj = ResourceManager.GetObject("BarStyleSize", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BordoConOmbra {
            get {
                object obj = ResourceManager.GetObject("BordoConOmbra", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BordoConOmbra2 {
            get {
                object obj = ResourceManager.GetObject("BordoConOmbra2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BottomBar_About {
            get {
                object obj = ResourceManager.GetObject("BottomBar_About", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BottomBar_Grid {
            get {
                object obj = ResourceManager.GetObject("BottomBar_Grid", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap BottomBar_Note {
            get {
                object obj = ResourceManager.GetObject("BottomBar_Note", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap PulsanteBlue {
            get {
                object obj = ResourceManager.GetObject("PulsanteBlue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap PulsanteDel {
            get {
                object obj = ResourceManager.GetObject("PulsanteDel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap PulsanteSave {
            get {
                object obj = ResourceManager.GetObject("PulsanteSave", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap SfondoSughero {
            get {
                object obj = ResourceManager.GetObject("SfondoSughero", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap TopBar {
            get {
                object obj = ResourceManager.GetObject("TopBar", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap TopBar_Option {
            get {
                object obj = ResourceManager.GetObject("TopBar_Option", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
