/*
 * Backs a pick-list page. Navigation parameters supply the item list and a callback, a text-change
 * command narrows that list into DataSearch, and a selection command passes the chosen integer to
 * the callback and navigates back. OnNavigatedTo must run first, because it fills Data, sets
 * DataSearch to the full list and stores the callback.
 */
using BriviRel.Core.DependencyInterface;
using BriviRel.Core.Dialogs;
using BriviRel.Entities;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class ComboboxPageViewModel : ViewModelBase
    {
        public ICommand SearchValueCommmand { get; set; }
        public ICommand SelectedValueCommand { get; set; }
        public List<ComoboData> Data { get; set; } = new List<ComoboData>(); 
        public List<ComoboData> DataSearch { get; set; } = new List<ComoboData>();
        public ComboboxPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            SearchValueCommmand = new Command((SenderArgs) =>
            {
                if ((SenderArgs as TextChangedEventArgs).NewTextValue != null)
                { 
                    // A new list is built on every text change, so DataSearch holds only the items
                    // whose Title matches the current text, while Data itself is never changed.
                    DataSearch = new List<ComoboData>();
                    foreach (var item in Data)
                    {
                        if (FunctionHelper.SearchAlphanumericChar(item.Title, (SenderArgs as TextChangedEventArgs).NewTextValue))
                            DataSearch.Add(item);
                    }
                }
                else
                    DataSearch = Data;
            });
            // The parameter is cast to Int32, so the view must pass an integer. If no callback was
            // supplied, the call is skipped but the page still navigates back.
            SelectedValueCommand = new Command(async (SenderArgs) =>
            { 
                if(Action!=null)
                    Action((Int32)SenderArgs);
                await NavigationService.GoBackAsync(); 
            });
        } 

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey(ConstantKeyParam.Data))
            {
                Data = (parameters[ConstantKeyParam.Data] as List<ComoboData>);
                DataSearch = Data;
            }
            if (parameters.ContainsKey(ConstantKeyParam.Action))
            {
                Action = (Action<Int32>)(parameters[ConstantKeyParam.Action] as object);
            }
        }
    }
}
