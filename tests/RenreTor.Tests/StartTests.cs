using Xunit;

namespace RenreTor.Tests
{
    public class StartTests
    {
        [Fact]
        public void EditorOpens()
        {
            OBLENOR form = EditorHost.Start();
            Assert.NotNull(form.BasicTable);
            form.Close();
        }
    }
}
