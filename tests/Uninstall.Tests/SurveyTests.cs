using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Uninstall.Utilites;
using Uninstall.Utilites.HttpAPI;
using Uninstall.ViewModel.QuestionItem;
using Xunit;

namespace Uninstall.Tests
{
    public class SurveyTests
    {
        /// <summary>
        /// Records every image change raised while act runs. The handler is removed in finally so
        /// the shared EventManager singleton does not feed later tests into this list.
        /// </summary>
        static List<(string Image, ButtonType Button, string Url)> RecordImageChanges(Action act)
        {
            var changes = new List<(string, ButtonType, string)>();
            Action<string, ButtonType, string> handler = (image, button, url) => changes.Add((image, button, url));
            EventManager.Instance.EventChangeImageSource += handler;
            try
            {
                act();
            }
            finally
            {
                EventManager.Instance.EventChangeImageSource -= handler;
            }
            return changes;
        }

        [Fact]
        public void SubAnswerClickRaisesTheImageButtonAndUrlItsPanelNames()
        {
            var price = new QuestionItem2ViewModel();
            Assert.Equal(new[] { ("IMG_Question_Discount", ButtonType.Buy, "Uninstalling_Discount_URL") },
                RecordImageChanges(() => price.CommandClick.Execute("Index_A")));
            Assert.Equal(new[] { ("IMG_Question_Feedback", ButtonType.None, "") },
                RecordImageChanges(() => price.CommandClick.Execute("Index_B")));

            var solve = new QuestionItem4ViewModel();
            Assert.Equal(new[] { ("IMG_Question_Issues", ButtonType.None, "") },
                RecordImageChanges(() => solve.CommandClick.Execute("Index_B")));

            var replacement = new QuestionItem7ViewModel();
            // On panel 7, Index_B raises two changes in this order: the feedback image first, then
            // the discount offer.
            Assert.Equal(new[] { ("IMG_Question_Feedback", ButtonType.None, ""), ("IMG_Question_Discount", ButtonType.Buy, "Uninstalling_Discount_URL") },
                RecordImageChanges(() => replacement.CommandClick.Execute("Index_B")));
        }

        [Fact]
        public void CheckingAReasonAgainReplaysItsLastSubAnswer()
        {
            var usage = new QuestionItem3ViewModel();
            // On a fresh panel, checking reason 3 plays sub-answer A's upgrade offer.
            Assert.Equal(new[] { ("IMG_Question_Upgrade", ButtonType.Upgrade, "Uninstalling_Upgrade_URL") },
                RecordImageChanges(() => usage.OnQuestionChecked(3)));
            usage.CommandClick.Execute("Index_B");
            // After Index_B is chosen, checking the reason again replays B's answer instead of
            // A's.
            Assert.Equal(new[] { ("IMG_Question_Upgrade", ButtonType.None, "") },
                RecordImageChanges(() => usage.OnQuestionChecked(3)));
        }

        [Fact]
        public void SubmitDataKeepsOnlyTheChosenSubAnswersText()
        {
            var panel = new QuestionItem7ViewModel { Answer1 = "faster", Answer2 = "half the price" };
            // Only the chosen sub-answer's text goes into "suggest". A missing competitor is sent
            // as the text "null".
            Assert.Equal(new Dictionary<string, string> { { "selectsubindex", "A" }, { "competitor", "null" }, { "suggest", "faster" } },
                panel.GetSubmitData());

            panel.CommandClick.Execute("Index_B");
            // The competitor value is taken from SoftwareName.
            panel.SoftwareName = "OtherTool";
            Assert.Equal(new Dictionary<string, string> { { "selectsubindex", "B" }, { "competitor", "OtherTool" }, { "suggest", "half the price" } },
                panel.GetSubmitData());

            // Text typed under a sub-answer that was not chosen is not sent.
            var other = new QuestionItem8ViewModel { Answer2 = "typed under another sub-answer" };
            Assert.Equal("null", other.GetSubmitData()["suggest"]);
        }

        [Fact]
        public async Task SubmitPostsTheFieldsAsOneFormBody()
        {
            using (var listener = new LocalListener())
            {
                // Address is static, and its path reaches the server as given.
                ServiceAPI.Address = listener.Url + "feedback/";
                var request = listener.NextRequest();
                await ServiceAPI.Submit(new Dictionary<string, string>
                {
                    { "answer", "selectIndex=7%26selectsubindex=B%26competitor=OtherTool%26suggest=null" },
                    { "lang", "fr" },
                    { "topic", "RalvoLix uninstall" },
                    { "source", "Win" }
                });
                var (method, path, body) = await request;
                Assert.Equal("POST", method);
                Assert.Equal("/feedback/", path);
                Assert.Equal("answer=selectIndex=7%26selectsubindex=B%26competitor=OtherTool%26suggest=null&lang=fr&topic=RalvoLix uninstall&source=Win", body);
            }
        }
    }
}
