/*
 * Runs the reason-for-uninstalling survey screen. The constructor subscribes to EventManager's
 * image-change event, builds eight question entries (each with its own view and item view model),
 * and traces the start. Checking a question stores it and enables Submit. Item view models then
 * drive the side image, the one visible action button and the URL that CommandOpenWeb opens.
 * Submit packs the chosen item's data into one answer string, sends it, traces it, and switches
 * the main window to the uninstalling view, which starts the removal.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Uninstall.Model;
using Uninstall.Utilites;
using Uninstall.Utilites.HttpAPI;
using Uninstall.Utilites.Tracing;
using Uninstall.Utilites.Tracing.Enum;
using Uninstall.View;
using Uninstall.View.QuestionItem;
using Uninstall.ViewModel.QuestionItem;
using System.Collections.Generic;
using Uninstall.ViewModel;

namespace Uninstall.ViewModel
{
    public class QuestionMainViewModel : ViewModelBase
    {
        #region Properties
        /// <summary>
        /// Set from a resource lookup on each image change. An empty URL key leaves it null.
        /// </summary>
        string _openUrl = "";
        /// <summary>
        /// Null until a question is checked. Submit returns early while it is null.
        /// </summary>
        QuestionModel selectedItem;

        Visibility visibilityGuide = Visibility.Collapsed;
        Visibility visibilityBuy = Visibility.Collapsed;
        Visibility visibilityUpgrade = Visibility.Collapsed;

        public ObservableCollection<QuestionModel> DataList { get; set; }
        private System.Windows.Media.ImageSource questionImage;
        public System.Windows.Media.ImageSource QuestionImage
        {
            get => questionImage;
            set
            {
                questionImage = value;
                OnPropertyChanged(nameof(QuestionImage));
            }
        }

        private bool isSubmitEnabled;
        public bool IsSubmitEnabled
        {
            get => isSubmitEnabled;
            set
            {
                isSubmitEnabled = value;
                OnPropertyChanged(nameof(IsSubmitEnabled));
            }
        }

        public Visibility VisibilityGuide
        {
            get => visibilityGuide;
            set
            {
                visibilityGuide = value;
                OnPropertyChanged(nameof(VisibilityGuide));
            }
        }

        public Visibility VisibilityBuy
        {
            get => visibilityBuy;
            set
            {
                visibilityBuy = value;
                OnPropertyChanged(nameof(VisibilityBuy));
            }
        }
        public Visibility VisibilityUpgrade
        {
            get => visibilityUpgrade;
            set
            {
                visibilityUpgrade = value;
                OnPropertyChanged(nameof(VisibilityUpgrade));
            }
        }

        public ICommand CommandOpenWeb { get; private set; }
        public ICommand CommandSubmit { get; private set; }

        #endregion

        public QuestionMainViewModel()
        {
            // Subscribes to the shared singleton, so image requests raised by any item view model
            // reach this screen.
            Uninstall.Utilites.EventManager.Instance.EventChangeImageSource += Instance_EventChangeImageSource;
            // Sets the starting image before any question is checked. All three action buttons
            // start collapsed.
            QuestionImage = GetResourceImage("IMG_Question_Feedback");
            CommandOpenWeb = new ClickCommand(OnOpenWeb);
            CommandSubmit = new ClickCommand(OnSubmit);

            CreatDataList();

            TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Start_Uninstall, "");
        }

        /// <summary>
        /// The tracing branch is chosen by which button is visible. The image handler collapses all
        /// three before showing one, so at most one branch applies. For Buy, question index 2 is
        /// traced as "From Price" and any other index, such as 7, as "From Replacement".
        /// </summary>
        void OnOpenWeb(object obj)
        {
            if (VisibilityGuide == Visibility.Visible)
            {
                TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Click_Guide, "");
            }
            else if (VisibilityBuy == Visibility.Visible)
            {
                TracingUserAction.Instance.SubmitAction(EventCategory.Uninstall_SW, EventAction.US_Click_Buy, selectedItem.Index == 2 ? "From Price" : "From Replacement", null, false);
            }
            else if(visibilityUpgrade == Visibility.Visible)
            {
                TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Click_Upgrade, "");
            }
            URLTool.OpenUrl(_openUrl);
        }

        /// <summary>
        /// Collapses all three buttons first so a new request never leaves an earlier button
        /// showing. ButtonType.None keeps them all hidden.
        /// </summary>
        private void Instance_EventChangeImageSource(string imgKey, ButtonType type, string urlKey)
        {
            VisibilityGuide = Visibility.Collapsed;
            VisibilityBuy = Visibility.Collapsed;
            VisibilityUpgrade= Visibility.Collapsed;

            switch (type)
            {
                case ButtonType.Guide:
                    VisibilityGuide = Visibility.Visible;
                    break;
                case ButtonType.Buy:
                    VisibilityBuy = Visibility.Visible;
                    break;
                case ButtonType.Upgrade:
                    VisibilityUpgrade= Visibility.Visible;
                    break;
                default:
                    break;
            }

            // An empty urlKey makes GetResourceString return null, so _openUrl becomes null.
            _openUrl = GetResourceString(urlKey);
            QuestionImage = GetResourceImage(imgKey);
        }

        private void CreatDataList()
        {
            DataList = new ObservableCollection<QuestionModel>();
            // Numbers the questions 1 to 8 in order. OnSubmit's switch and OnOpenWeb's index 2
            // check rely on this numbering.
            int index = 1;
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q1") { Control = new QuestionItem1View() { DataContext = new QuestionItem1ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q2") { Control = new QuestionItem2View() { DataContext = new QuestionItem2ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q3") { Control = new QuestionItem3View() { DataContext = new QuestionItem3ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q4") { Control = new QuestionItem4View() { DataContext = new QuestionItem4ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q5") { Control = new QuestionItem5View() { DataContext = new QuestionItem5ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q6") { Control = new QuestionItem6View() { DataContext = new QuestionItem6ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q7") { Control = new QuestionItem7View() { DataContext = new QuestionItem7ViewModel() } });
            DataList.Add(new QuestionModel(index++, "Uninstalling_Q8") { Control = new QuestionItem8View() { DataContext = new QuestionItem8ViewModel() },IsLastItem=true });
            foreach (var item in DataList)
            {
                // Every entry shares one handler, so the last one checked becomes selectedItem.
                item.EventItemChecked += Item_EventItemChecked;
            }
        }

        private void Item_EventItemChecked(ModelBase obj)
        {
            // Submit stays enabled from the first check on; nothing in this class turns it off
            // again.
            IsSubmitEnabled = true;
            selectedItem = (QuestionModel)obj;
        }

        private void OnSubmit(object obj)
        {
            if (selectedItem == null)
            {
                return;
            }

            // This label is used only in the tracing call below. An index outside 1 to 8 would
            // leave it empty.
            string selectedStr = "";
            switch (selectedItem.Index)
            {
                case 1:
                    selectedStr = "Complicate";
                    break;
                case 2:
                    selectedStr = "Price";
                    break;
                case 3:
                    selectedStr = "Usage";
                    break;
                case 4:
                    selectedStr = "Solve";
                    break;
                case 5:
                    selectedStr = "Need";
                    break;
                case 6:
                    selectedStr = "Compatible";
                    break;
                case 7:
                    selectedStr = "Replacement";
                    break;
                case 8:
                    selectedStr = "Other";
                    break;
            }

            // The DataContext is the item view model attached in CreatDataList, so this cast finds
            // the item's submit data.
            var controlVM = selectedItem.Control?.DataContext as QuestionItemViewModelBase;
            if (controlVM != null)
            {
                var dic = controlVM.GetSubmitData();
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Builds one string with "%26", the URL-encoded "&", between the pairs. For
                // example, question 2 with sub-choice A, no name and no answer gives
                // "selectIndex=2%26selectsubindex=A%26competitor=null%26suggest=null".
                sb.Append(string.Format("selectIndex={0}", selectedItem.Index));
                foreach (var d in dic)
                {
                    sb.Append("%26"+d.Key+"="+d.Value);

                }

                Console.WriteLine(string.Format("Data: {0}", sb));
                // Sends the packed answer together with the language code. LanguageTool.Language
                // is null if LoadResource has not run.
                ServiceAPI.Submit(new Dictionary<string, string>()
                {
                    { "answer",$"{sb}" },
                    { "lang",LanguageTool.Language },
                    { "topic","RalvoLix uninstall" },
                    { "source","Win" }
                });
                            }
            // The tracing call and the view switch run even when there is no item view model to
            // submit.
            TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Submit_Button, "From " + selectedStr);
            // Creating UninstallingViewModel starts the uninstall right away in its constructor,
            // so this line starts the actual removal.
            var view = new UninstallingView() { DataContext = new UninstallingViewModel() };
            CacheTool.GetMainWindowViewModel().SwitchView(view);
        }
    }
}
