/*
 * Drives one reusable confirmation dialog. A Show method fills it in, and a button press answers
 * it. Each Show method first writes the title and content. It then calls OpenCWOk or OpenCWYesNo
 * to pick the one-button or two-button layout. Only after that does it assign m_YesCallback or
 * m_CancelCallback, because both layout calls clear the callbacks. The button handlers close the
 * dialog before running the stored callback, and several flows add or take coins through
 * GameDataManager.Gold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    /// <summary>
    /// 询问弹窗
    /// </summary>
    public class Window_CW : WindowBase
    {
        public Text m_CWTitleText;          // 询问弹窗标题
        public Text m_CWContent;            // 询问弹窗内容
        public Text m_CWOKText;             // 确定按钮文字
        public Text m_CWYesText;            // 是按钮文字
        public Text m_CWNoText;             // 否按钮文字
        public GameObject m_CWYNGo;         // 是否按钮父物体
        public GameObject m_CWOkGo;         // 确定按钮父物体
        public RectTransform m_MaskTrans;   // 遮罩

        /// <summary>
        /// Init sets this back to true. A caller that sets it false, as Window_Review does, stops
        /// mask taps from cancelling until Init runs again.
        /// </summary>
        public bool IsClickMaskClose = true;// 是否可以通过点击遮罩关闭

        /// <summary>
        /// Public so callers can assign it after a Show call. A null callback is skipped by the
        /// ?.Invoke in the handlers.
        /// </summary>
        public Action m_YesCallback;        // 接受操作的回调
        public Action m_CancelCallback;     // 拒绝操作的回调              

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            IsClickMaskClose = true;
            // Stretches the mask to the full screen size so it covers the whole view behind the
            // panel.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }   

        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            // Close runs before the callback. If the window manager hands back this same instance,
            // a callback that reopens Window_CW (as ShowSkipConfirm's does) is not hidden again by
            // a later Close.
            Close();

            m_YesCallback?.Invoke();
        }

        public void Btn_MaskCancel()
        {
            // A mask tap acts exactly like the cancel button, including running m_CancelCallback,
            // unless IsClickMaskClose is false.
            if (IsClickMaskClose)
            {
                Btn_CWCancel();
            }
        }

        /// <summary>
        /// Closes without running either callback, unlike Btn_CWCancel.
        /// </summary>
        public void Btn_Close()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            Close();
        }

        public void Btn_CWCancel()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            Close();

            m_CancelCallback?.Invoke();
        }

        private void OpenCWOk()
        {
            m_CWOKText.SetText(TextID.BtnYes);

            m_CWOkGo.SetActive(true);
            m_CWYNGo.SetActive(false);

            // Clears both callbacks so actions left from an earlier Show cannot fire. Callers must
            // assign callbacks after this call.
            m_YesCallback = m_CancelCallback = null;
        }

        public void OpenCWYesNo()
        {
            m_CWYesText.SetText(TextID.BtnYes);
            m_CWNoText.SetText(TextID.BtnCancel);

            m_CWOkGo.SetActive(false);
            m_CWYNGo.SetActive(true);

            m_YesCallback = m_CancelCallback = null;
        }

        public void ShowConnectionFailed()
        {
            m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
            m_CWContent.SetText(TextID.ConnectionFailedContent);

            OpenCWOk();
        }

        public void ShowCongratulation(Action selectFinishCallBack)
        {
            m_CWTitleText.SetText(TextID.CongratulationTitle);
            m_CWContent.SetText(TextID.CongratulationContent);

            OpenCWYesNo();

            m_YesCallback = () =>
            {
                Application.OpenURL(AppConst.LikeUrl);
            };

            m_CancelCallback = () =>
            {
                GameManager.Instance.BackToStart();
            };

            // Cancel runs BackToStart and then the caller's callback. Yes opens the like URL and
            // then the whole cancel chain, so both answers end at the start screen and both call
            // selectFinishCallBack.
            m_CancelCallback += selectFinishCallBack;

            m_YesCallback += m_CancelCallback;
        }

        public void ShowUseGoldConfirm(int ConsumeNum, Action YesCallback)
        {
            // Checked once, when the dialog opens. An equal amount passes: with Gold 3, a
            // ConsumeNum of 3 opens the confirm and 4 shows the not-enough dialog instead.
            if (ConsumeNum > GameDataManager.Gold)
            {
                ShowGoldNotEnough();
                return;
            }

            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.GetText(105.ToString()).Replace("[consume]", ConsumeNum.ToString());

            OpenCWYesNo();
            m_YesCallback = YesCallback;

            // Appended after the caller's action, so on Yes the caller's callback runs before the
            // coins are taken. For example, Gold 10 with ConsumeNum 3 runs YesCallback and then
            // leaves 7.
            m_YesCallback += () =>
            {
                GameDataManager.Gold -= ConsumeNum;

                WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            };

        }

        public void ShowGoldNotEnough()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.GoldNotEnough);

            OpenCWOk();

            // The OK button closes any open tips window and then opens the store.
            m_YesCallback = () =>
            {
                Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);

                if (window != null)
                {
                    window.Close();
                }
                WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            };

            // Set after OpenCWOk because that call writes the OK label back to BtnYes.
            m_CWOKText.SetText(TextID.BtnGetGold);
        }

        public void ShowRewardGold(int Num)
        {
            // The coins are granted as soon as the dialog is shown, not when it is dismissed. The
            // store's gold label is refreshed to match.
            GameDataManager.Gold += Num;
            WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();

            m_CWTitleText.SetText(TextID.CongratulationTitle);
            m_CWContent.text = LanguageManager.GetText(110.ToString()).Replace("[num]", Num.ToString());

            OpenCWOk();
        }

        public void ShowADConfirm(int Num)
        {
            m_CWTitleText.SetText(TextID.TrapedTitle);
            m_CWContent.text = LanguageManager.GetText(106.ToString()).Replace("[num]", Num.ToString());

            // Leaves both callbacks null; the caller must assign them after this returns.
            OpenCWYesNo();
        }

        public void ShowAppraiseConfirm(int Num)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.GetText(118.ToString()).Replace("[num]", Num.ToString());

            OpenCWYesNo();

            // The reward is paid only on Yes: it opens the like URL, adds Num coins, sets
            // IsAppraise, refreshes the store label and shows the reward as floating text.
            m_YesCallback = () => 
            {
                Application.OpenURL(AppConst.LikeUrl);

                GameDataManager.Gold += Num;
                GameDataManager.IsAppraise = true;
                WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
                UIRoot.Instance.ShowFloatingText(LanguageManager.GetText(110.ToString()).Replace("[num]", Num.ToString()));
            };
        }

        public void ShowAdEnough()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.AdEnough);

            OpenCWOk();
        }

        public void ShowAdNotReady()
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.SetText(TextID.AdNotReady);

            OpenCWOk();
        }

        public void ShowDeleteSave(Window_Start Window)
        {
            m_CWContent.SetText(TextID.DeleteSaveContent);
            m_CWTitleText.text = string.Empty;

            OpenCWYesNo();
            m_YesCallback = () => 
            {
                Window.DeleteSave();
            };
        }

        public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
        {
            m_CWTitleText.text = string.Empty;
            m_CWContent.text = LanguageManager.GetText(109.ToString()).Replace("[consume]", ConsumeNum.ToString());

            OpenCWYesNo();
            // Relabelled after OpenCWYesNo, which sets the Yes label to BtnYes.
            m_CWYesText.SetText(TextID.BtnSkip);

            m_YesCallback = () =>
            {
                // Unlike ShowUseGoldConfirm, the balance is checked at click time. A shortfall
                // reopens Window_CW with the not-enough dialog, and YesCallback does not run.
                if(GameDataManager.Gold < ConsumeNum)
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                    return;
                }

                // The caller's action runs before the coins are deducted.
                YesCallback();
                GameDataManager.Gold -= ConsumeNum;
            };
        }

        public static Window_CW OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        }
    }

}
