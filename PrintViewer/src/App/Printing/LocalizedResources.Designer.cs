namespace App.Printing {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder という
    // クラスによって ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizedResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedResources() {
        }
        
        /// <summary>
        ///   このクラスによって使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager Resources {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("\u00A0.⁈", typeof(LocalizedResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このリソース型を使用して、すべての資料検索に対する現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon01() {
            object obj = Resources.GetObject(a.AppStrings.bjn(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadDeleteIcon() {
            object obj = Resources.GetObject(a.AppStrings.bjo(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string LoadText01() {
            return Resources.GetString(a.AppStrings.bjp(), resourceCulture);
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadOptionsIcon() {
            object obj = Resources.GetObject(a.AppStrings.bjq(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string LoadProductName() {
            return Resources.GetString(a.AppStrings.bjr(), resourceCulture);
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon04() {
            object obj = Resources.GetObject(a.AppStrings.bjs(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadHelpIcon() {
            object obj = Resources.GetObject(a.AppStrings.bjt(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string LoadText03() {
            return Resources.GetString(a.AppStrings.bju(), resourceCulture);
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon06() {
            object obj = Resources.GetObject(a.AppStrings.bjv(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon07() {
            object obj = Resources.GetObject(a.AppStrings.bjw(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon08() {
            object obj = Resources.GetObject(a.AppStrings.bjx(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadPauseIcon() {
            object obj = Resources.GetObject(a.AppStrings.bjy(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon10() {
            object obj = Resources.GetObject(a.AppStrings.bjz(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadPrinterIcon() {
            object obj = Resources.GetObject(a.AppStrings.bka(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadPausedPrinterIcon() {
            object obj = Resources.GetObject(a.AppStrings.bkb(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon13() {
            object obj = Resources.GetObject(a.AppStrings.bkc(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string LoadText04() {
            return Resources.GetString(a.AppStrings.bkd(), resourceCulture);
        }
        
        /// <summary>
        ///   ローカライズされた文字列を検索します。
        /// </summary>
        internal static string LoadText05() {
            return Resources.GetString(a.AppStrings.bke(), resourceCulture);
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadRefreshIcon() {
            object obj = Resources.GetObject(a.AppStrings.bkf(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadResumeIcon() {
            object obj = Resources.GetObject(a.AppStrings.bkg(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon16() {
            object obj = Resources.GetObject(a.AppStrings.bkh(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon17() {
            object obj = Resources.GetObject(a.AppStrings.bki(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon18() {
            object obj = Resources.GetObject(a.AppStrings.bkj(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadDetailsIcon() {
            object obj = Resources.GetObject(a.AppStrings.bkk(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon20() {
            object obj = Resources.GetObject(a.AppStrings.bkl(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        ///   (ビットマップ) に類似した型 System.Drawing.Bitmap のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap LoadIcon21() {
            object obj = Resources.GetObject(a.AppStrings.bkm(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
}
