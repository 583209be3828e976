using Cirrious.CrossCore;
using Events.DAL.Accessors.Interface;
using Events.Utils;
using Xunit;

namespace Events.Tests.Core
{
    public class AppTests
    {
        [Fact]
        public void AttributedSingletonsAreSharedAndPrototypesAreNew()
        {
            TestApp.Start();

            Assert.Same(Mvx.Resolve<IConferenceAccessor>(), Mvx.Resolve<IConferenceAccessor>());
            Assert.Same(Mvx.Resolve<IUpdateService>(), Mvx.Resolve<IUpdateService>());
            Assert.NotSame(Mvx.Resolve<IAttachmentAccessor>(), Mvx.Resolve<IAttachmentAccessor>());
            Assert.Same(Mvx.Resolve<NotificationCenter>(), Mvx.Resolve<NotificationCenter>());
        }
    }
}
