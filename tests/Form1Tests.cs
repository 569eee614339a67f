using System.Windows.Forms;
using Xunit;

namespace SetCALLALIO.Tests
{
    public class Form1Tests
    {
        static Control Find(Form1 form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void StartShowsTheLoginFieldsWhenWindowsLoginFails()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                foreach (string name in new[] { "txtserverIP", "txtUser", "txtPass", "btnGo" })
                {
                    Assert.True(Find(form, name).Visible, name);
                }
                Assert.Equal(".", Find(form, "txtserverIP").Text);
                Assert.Equal("sa", Find(form, "txtUser").Text);
            }
        }
    }
}
