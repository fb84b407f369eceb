namespace Interact.Design.Properties {
    // The designer's images (placeholders: the originals are not in the repo).
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Interact.Design.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap Add16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Add16", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap Audio {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Audio", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ContentBottomLeft {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ContentBottomLeft", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ContentBottomRight {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ContentBottomRight", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ContentCennterBottom {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ContentCennterBottom", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ContentCentered {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ContentCentered", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ContentTopLeft {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ContentTopLeft", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ContentTopRight {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ContentTopRight", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap DocLink {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DocLink", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap edit {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("edit", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Icon Equation1 {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Equation1", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Icon Image1 {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Image1", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Icon Maximize {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Maximize", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap MediaLink {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MediaLink", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Icon Minimize {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Minimize", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap PDFLink {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PDFLink", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap URLLink {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("URLLink", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Icon Video3 {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Video3", resourceCulture)));
            }
        }
    }
}
