using System.Reflection;
using System.Windows.Forms;

namespace CreateCompany
{
    /// <summary>
    /// Shows the product, version, copyright, company and description from the assembly's
    /// attributes.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            // Must run first, because it creates the labels that the lines below write into.
            InitializeComponent();

            var assembly = Assembly.GetExecutingAssembly();
            Text = "About " + assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            labelProductName.Text = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            labelVersion.Text = "Version " + assembly.GetName().Version;
            labelCopyright.Text = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
            labelCompanyName.Text = assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
            textBoxDescription.Text = assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description;
        }
    }
}
