/*
 * Drives a status strip's message label and progress bar for preview and printing.
 * ShowResultSummary and ShowProgressSummary build a message from a FileItem and pass it to
 * ShowMessage, then hide or update the bar through HideProgress or ShowProgress. HideStatus and
 * ShowReadyState hide both controls. The two controls are fixed at construction and shared by
 * every method.
 */
using System.Windows.Forms;

namespace App.Printing
{
    /// <summary>
    ///  Toolstripに表示する為のメソッドを持っている。
    ///  現在プレビューと印刷の二つの処理に対応している。
    /// </summary>
    public class StatusBarUpdater
    {
        /// <summary>
        ///  プログレス用バーを保持
        /// </summary>
        private readonly ToolStripProgressBar prgProgress;
        /// <summary>
        ///  メッセージ表示用ラベルを保持
        /// </summary>
        private readonly ToolStripLabel lblInfo;
        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="_lblInfo">ToolStrip上のラベル</param>
        /// <param name="_prgProgress">ToolStrip上のプログレスバー</param>
        public StatusBarUpdater(ToolStripStatusLabel _lblInfo, ToolStripProgressBar _prgProgress)
        {
            // The status label is stored in a ToolStripLabel field. Neither control is checked for
            // null, so both must be non-null, or any later call throws.
            lblInfo = _lblInfo;
            prgProgress = _prgProgress;
        }

        /// <summary>
        /// プログレス情報を表示している要素を不可視にします
        /// </summary>
        public void HideStatus()
        {
            lblInfo.Visible = false;
            prgProgress.Visible = false;
        }
        public void ResetStatus()
        {
        }
        /// <summary>
        /// 処理実行モードとして使用する。
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool IsBusy()
        {
            // Both checks are fixed, so callers never see this class busy or printing.
            return false;
        }
        /// <summary>
        /// 印刷実行モードとして使用する。
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool IsPrinting()
        {
            return false;
        }
        /// <summary>
        /// テキストを表示する
        /// </summary>
        /// <param name="_strTxt">表示テキスト</param>
        public void ShowMessage(string _strTxt)
        {
            // Visible is set here because HideStatus and ShowReadyState leave the label hidden,
            // and only this method makes it visible again.
            lblInfo.Visible = true;
            lblInfo.Text = _strTxt;
        }
        /// <summary>
        /// プログレスバーに指定された値を表示する
        /// </summary>
        /// <param name="_intNow">現在数</param>
        /// <param name="_intMax">ページ数</param>
        public void ShowProgress(int _intNow, int _intMax)
        {
            prgProgress.Minimum = 0;
            prgProgress.Maximum = _intMax;
            prgProgress.Visible = true;

            // Maximum is set before the bound check, so the check uses the new page count. A value
            // above it leaves the bar's old Value in place instead of throwing. For example,
            // ShowProgress(5, 3) sets Maximum to 3 and leaves Value unchanged.
            if (_intNow <= prgProgress.Maximum)
            {
                prgProgress.Value = _intNow;
            }
        }
        /// <summary>
        /// プログレスバーを非表示にする
        /// </summary>
        public void HideProgress()
        {
            prgProgress.Visible = false;
        }
        /// <summary>
        ///  テキストを初期化する
        /// </summary>
        public void ShowReadyState()
        {
            //  テキスト名を変更
            lblInfo.Text = a.AppStrings.alh();

            //  単体ページ、全体ページ非表示に
            lblInfo.Visible = false;
            prgProgress.Visible = false;
        }

        /// <summary>
        ///  印刷中ページを表示
        /// </summary>
        /// <param name="_fzInfo">プリンター情報</param>
        public void ShowResultSummary(FileItem _fzInfo)
        {
            // Text fragments are appended conditionally. One is added when jq() is not 1. Another,
            // built with the literal 3, is added only when Session.gr differs from gs and intPg
            // exceeds 3, so 5 pages adds it and 3 pages does not. A final one is added when kk()
            // is true.
            int intPg = _fzInfo.jr();

            string txt = _fzInfo.jp() + a.AppStrings.bji() + intPg.ToString() + a.AppStrings.bhb();
            if (_fzInfo.jq() != 1)
            {
                txt += a.AppStrings.bhc();
            }
            if (Program.Session.gr != Program.Session.gs)
            {
                if (intPg > 3)
                {
                    txt = txt + a.AppStrings.bjj() + 3.ToString() + a.AppStrings.bjk();
                }
            }

            if (_fzInfo.kk())
            {
                txt += a.AppStrings.bjl();
            }

            ShowMessage(txt);
            HideProgress();
        }
        /// <summary>
        ///  印刷中ページを表示
        /// </summary>
        /// <param name="_fzInfo">プリンター情報</param>
        /// <param name="_p">現在数</param>
        /// <param name="_maxP">ページ数</param>
        public void ShowProgressSummary(FileItem _fzInfo, int _p, int _maxP)
        {
            //アップデートで出てくるエラー処理
            if (_p > _maxP)
            {
                // Clamping keeps the shown count within range. For example, 7 of 5 becomes "5 of
                // 5", and ShowProgress then receives an in-range value.
                _p = _maxP;
            }

            string msg = _fzInfo.jp() + a.AppStrings.bjm() + _p.ToString() + a.AppStrings.aod() + _maxP.ToString();
            ShowMessage(msg);
            ShowProgress(_p, _maxP);
        }
    }
}
