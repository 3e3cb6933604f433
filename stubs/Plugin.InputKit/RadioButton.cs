// Stand-in for Plugin.InputKit's radio buttons: handed on to Xamarin.Forms' own RadioButton,
// grouped by the layout that holds them.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButtonGroupView : StackLayout
    {
        public RadioButtonGroupView()
        {
            RadioButtonGroup.SetGroupName(this, Guid.NewGuid().ToString());
        }
    }

    public class RadioButton : Xamarin.Forms.RadioButton
    {
        public string Text
        {
            get => ContentAsString();
            set => Content = value;
        }

        public Color Color
        {
            get => BorderColor;
            set => BorderColor = value;
        }
    }
}
