namespace CyvoFen.Core.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ReportHTMLSource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ReportHTMLSource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyvoFen.Core.Localization.ReportHTMLSource", typeof(ReportHTMLSource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string CSS_Shared_Receipt {
            get {
                return ResourceManager.GetString("CSS_Shared_Receipt", resourceCulture);
            }
        }
        
        public static string Component_Item_Indented_Format {
            get {
                return ResourceManager.GetString("Component_Item_Indented_Format", resourceCulture);
            }
        }
        
        public static string Component_ServingOption_Item_Indented_Format {
            get {
                return ResourceManager.GetString("Component_ServingOption_Item_Indented_Format", resourceCulture);
            }
        }
        
        public static string GenericReceipt_Footer {
            get {
                return ResourceManager.GetString("GenericReceipt_Footer", resourceCulture);
            }
        }
        
        public static string GenericReceipt_Header {
            get {
                return ResourceManager.GetString("GenericReceipt_Header", resourceCulture);
            }
        }
        
        public static string GenericReceipt_PagedHeader {
            get {
                return ResourceManager.GetString("GenericReceipt_PagedHeader", resourceCulture);
            }
        }
        
        public static string GenericReport_Footer {
            get {
                return ResourceManager.GetString("GenericReport_Footer", resourceCulture);
            }
        }
        
        public static string GenericReport_Header {
            get {
                return ResourceManager.GetString("GenericReport_Header", resourceCulture);
            }
        }
        
        public static string GenericReport_Header_SmallText {
            get {
                return ResourceManager.GetString("GenericReport_Header_SmallText", resourceCulture);
            }
        }
        
        public static string GenericReport_PagedFooter {
            get {
                return ResourceManager.GetString("GenericReport_PagedFooter", resourceCulture);
            }
        }
        
        public static string GenericReport_PagedHeader {
            get {
                return ResourceManager.GetString("GenericReport_PagedHeader", resourceCulture);
            }
        }
        
        public static string GenericReport_SimpleHeader {
            get {
                return ResourceManager.GetString("GenericReport_SimpleHeader", resourceCulture);
            }
        }
        
        public static string GuestIdentifierResizable {
            get {
                return ResourceManager.GetString("GuestIdentifierResizable", resourceCulture);
            }
        }
        
        public static string GuestIdentifierWrapped {
            get {
                return ResourceManager.GetString("GuestIdentifierWrapped", resourceCulture);
            }
        }
        
        public static string GuestReceipt_Header {
            get {
                return ResourceManager.GetString("GuestReceipt_Header", resourceCulture);
            }
        }
        
        public static string Item_Detail_Container_End {
            get {
                return ResourceManager.GetString("Item_Detail_Container_End", resourceCulture);
            }
        }
        
        public static string Item_Detail_Container_Start {
            get {
                return ResourceManager.GetString("Item_Detail_Container_Start", resourceCulture);
            }
        }
        
        public static string Item_Detail_Container_Start_Paged {
            get {
                return ResourceManager.GetString("Item_Detail_Container_Start_Paged", resourceCulture);
            }
        }
        
        public static string KitchenReceiptNoHang_Header {
            get {
                return ResourceManager.GetString("KitchenReceiptNoHang_Header", resourceCulture);
            }
        }
        
        public static string Menu_Item_Barcode_Format {
            get {
                return ResourceManager.GetString("Menu_Item_Barcode_Format", resourceCulture);
            }
        }
        
        public static string Menu_Item_Display_Format {
            get {
                return ResourceManager.GetString("Menu_Item_Display_Format", resourceCulture);
            }
        }
        
        public static string Menu_Item_Indented_Format {
            get {
                return ResourceManager.GetString("Menu_Item_Indented_Format", resourceCulture);
            }
        }
        
        public static string Menu_Item_Two_Column_Indented_Format {
            get {
                return ResourceManager.GetString("Menu_Item_Two_Column_Indented_Format", resourceCulture);
            }
        }
        
        public static string SMG_Format {
            get {
                return ResourceManager.GetString("SMG_Format", resourceCulture);
            }
        }
        
        public static string TimeCardPunchReport_Header {
            get {
                return ResourceManager.GetString("TimeCardPunchReport_Header", resourceCulture);
            }
        }
    }
}
