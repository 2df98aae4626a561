// Stand-in for Syncfusion.SfPopupLayout.XForms (not served by any registry here): SfPopupLayout, a
// ContentView whose PopupView is laid over its Content while IsOpen is true (Show/Dismiss set it);
// the PopupView builds its content from ContentTemplate (and its buttons from FooterTemplate) when it opens.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public class SfPopupLayout : ContentView
    {
        public new static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfPopupLayout), null,
                propertyChanged: OnPartChanged);

        public static readonly BindableProperty PopupViewProperty =
            BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout), null,
                propertyChanged: OnPartChanged,
                defaultValueCreator: bindable => new PopupView());

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
                propertyChanged: OnPartChanged);

        public new View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public PopupView PopupView
        {
            get { return (PopupView)GetValue(PopupViewProperty); }
            set { SetValue(PopupViewProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Show only sets IsOpen here. Arrange then lays the PopupView over Content in the same
        /// grid cell, with no overlay or animation, unlike Syncfusion's SfPopupLayout, which
        /// displays the popup as a dialog over the page.
        /// </summary>
        public void Show()
        {
            IsOpen = true;
        }

        public void Dismiss()
        {
            IsOpen = false;
        }

        private static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfPopupLayout)bindable).Arrange();
        }

        // The page content fills the layout; the open popup sits on top of it in the same cell.
        private void Arrange()
        {
            var host = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            if (Content != null)
            {
                Detach(Content);
                host.Children.Add(Content);
            }
            var popup = PopupView;
            if (IsOpen && popup != null)
            {
                Detach(popup);
                popup.BuildContent();
                host.Children.Add(popup);
            }
            base.Content = host;
        }

        private static void Detach(View view)
        {
            if (view.Parent is Grid oldHost)
            {
                oldHost.Children.Remove(view);
            }
        }
    }

    public class PopupView : ContentView
    {
        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView), null);

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        public static readonly BindableProperty FooterTemplateProperty =
            BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(PopupView), null);

        public DataTemplate FooterTemplate
        {
            get { return (DataTemplate)GetValue(FooterTemplateProperty); }
            set { SetValue(FooterTemplateProperty, value); }
        }

        internal void BuildContent()
        {
            var content = ContentTemplate?.CreateContent() as View;
            if (FooterTemplate != null)
            {
                var layout = new StackLayout();
                if (content != null)
                {
                    layout.Children.Add(content);
                }
                layout.Children.Add((View)FooterTemplate.CreateContent());
                content = layout;
            }
            if (content != null)
            {
                Content = content;
            }
        }
    }
}
