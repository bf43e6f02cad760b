/*
 * Shows Match when Condition is true and Else otherwise, by setting Content when the control loads
 * and on each Condition change.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorsaTec.Conduit.View
{
    /// <summary>
    /// Interaction logic for ConditionalBlock.xaml
    /// </summary>
    public partial class ConditionalBlock : ContentControl
    {

        /// <summary>
        /// The change callback refreshes Content. Match and Else are plain properties, so setting
        /// them alone does not change what is shown until load or the next Condition change.
        /// </summary>
        static public readonly DependencyProperty ConditionProperty = DependencyProperty.Register(nameof(Condition), typeof(bool), typeof(ConditionalBlock), new FrameworkPropertyMetadata(Condition_Changed));

        public bool Condition { get => (bool) GetValue(ConditionProperty); set => SetValue(ConditionProperty, value); }

        public ConditionalBlock()
        {
            InitializeComponent();

            Loaded += (s, e) =>
            {
                UpdateContent();
            };
        }

        public object Match { get; set; }

        public object Else { get; set; }

        static void Condition_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var block = obj as ConditionalBlock;
            block?.UpdateContent();
        }

        private void UpdateContent()
        {
            Content = Condition ? Match : Else;
        }
    }
}
