using System;
using System.Collections.Generic;
using BrariVan.Business.Library;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using Xunit;

namespace BrariVan.Tests
{
    public class LifecycleTests : LibraryTestBase
    {
        private sealed class RecordingObserver : AbstractLibraryObserver
        {
            public readonly List<string> Calls = new List<string>();

            public override void PrePersistResourceAllocation(DBSession session, ResourceAllocation o)
            {
                Calls.Add("Pre " + o.Id);
            }

            public override void PostPersistResourceAllocation(DBSession session, ResourceAllocation o)
            {
                Calls.Add("Post " + o.Id);
            }
        }

        [Fact]
        public void ObserverSeesEachCallAndTheResultComesBack()
        {
            RecordingObserver observer = new RecordingObserver();
            Library.Observer = observer;
            Library.OnRegister();

            ResourceAllocation item = NewItem("Observed");

            Assert.Equal(new[] { "Pre 0", "Post " + item.Id }, observer.Calls);
            Assert.Equal("Observed", Library.GetResourceAllocation(Session, item.Id).Name);

            Library.OnReinit(User);
            Library.OnRelease();
            InstanceInformation info = Library.GetInstanceInformation();
            Assert.Equal("Library", info.ComponentName);
            Assert.Equal(ComponentInstanceType.ObjectIsLocal.ToString(), info.InstanceType);
            Assert.StartsWith("BrariVan.Business.Library.BasicLibraryImpl.BasicLibraryImpl", info.ImplementationClass);
        }

        [Fact]
        public void OtherExceptionsAreWrappedOnceAndBaseExceptionsPassThrough()
        {
            LibraryException wrapped = Assert.Throws<LibraryException>(() => Library.SearchLibrary(null, "x"));
            Assert.IsType<ArgumentNullException>(wrapped.InnerException);

            Assert.Throws<ObjectNotFoundException>(() => Library.GetResourceAllocation(Session, -1));
        }
    }
}
