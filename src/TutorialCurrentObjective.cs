/*
 * Keeps the on-screen tutorial objective in step with the current lesson and language. Start shows
 * the lesson's title and description, picking the gamepad or keyboard translation keys.
 * FixedUpdate then polls LanguageManager and TutorialManager and rewrites the text only when the
 * language or lesson index differs from the cached pair. Both managers' Instance must exist before
 * Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UFS2.Gameplay;

public class TutorialCurrentObjective : MonoBehaviour
{
    public Text titleText;
    public Text descText;

    /// <summary>
    /// Language and lesson index cached at the last refresh; each physics step compares against
    /// them to spot a change.
    /// </summary>
    private string lastLang;
    private int lastLection;

    private void Start()
    {
        lastLang = LanguageManager.Instance.currentLanguage;
        lastLection = TutorialManager.Instance.acctualLessonIndex;

        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            SetCurrentObjectiveText(
               TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].GamePadtitleTranslateKey,
             TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].GamePadcontentTranslateKey);
        }
        else { 
             SetCurrentObjectiveText(
                TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].titleTranslateKey,
              TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].contentTranslateKey);
        }
    }
    public void SetCurrentObjectiveText(string titleKey, string contentKey)
    {
        titleText.text = LanguageManager.Instance.GetText(titleKey);
        descText.text = LanguageManager.Instance.GetText(contentKey);
    }

    private void FixedUpdate()
    {
        // A controller switch on its own does not trigger a refresh; the other key set is only
        // used at the next language or lesson change.
        if (lastLang != LanguageManager.Instance.currentLanguage || lastLection != TutorialManager.Instance.acctualLessonIndex)
        {
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                SetCurrentObjectiveText(
                   TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].GamePadtitleTranslateKey,
                 TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].GamePadcontentTranslateKey);
            }
            else
            {
                SetCurrentObjectiveText(
                   TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].titleTranslateKey,
                 TutorialManager.Instance.lekcje[TutorialManager.Instance.acctualLessonIndex].contentTranslateKey);
            }
            // The cache is updated after the text, so the next step sees no difference and skips.
            lastLang = LanguageManager.Instance.currentLanguage;
            lastLection = TutorialManager.Instance.acctualLessonIndex;
        }
    }
}
