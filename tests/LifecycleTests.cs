/*
 * Tests the component's lifecycle: observer hooks around persist, host callbacks and instance
 * information. It also checks exception wrapping, the creation strategy stored on instances, and
 * failure when the interceptor class cannot load. Two tests reach private static fields by
 * reflection and change shared configuration. They rely on disabled parallel runs and restore the
 * values in finally.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BrariVan.Business.Library;
using BrariVan.Business.Library.BasicLibraryImpl;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using Xunit;

namespace BrariVan.Tests
{
    public class LifecycleTests : LibraryTestBase
    {
        /// <summary>
        /// Records each hook with the item's id as it stood at that moment.
        /// </summary>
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
            // The observer is set before OnRegister, and the test expects it to receive the
            // persist calls that follow.
            Library.OnRegister();

            ResourceAllocation item = NewItem("Observed");

            // The pre hook sees id 0 because the id is assigned only by the persist. The post hook
            // already sees the new id.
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
            // A null session makes SearchLibrary throw an ArgumentNullException, which arrives
            // wrapped as the inner exception of a LibraryException.
            LibraryException wrapped = Assert.Throws<LibraryException>(() => Library.SearchLibrary(null, "x"));
            Assert.IsType<ArgumentNullException>(wrapped.InnerException);

            // ObjectNotFoundException is not wrapped and reaches the caller as its own type.
            Assert.Throws<ObjectNotFoundException>(() => Library.GetResourceAllocation(Session, -1));
        }

        [Fact]
        public void EveryInstanceRecordsTheConfiguredCreationStrategy()
        {
            DeploymentSpec spec = ConfigurationManager.Default.DeploymentSpec;
            // Starting and disposing one instance makes sure the static creation strategy has been
            // set.
            StartLibrary(User).Dispose();

            IInstanceCreationStrategy strategy = (IInstanceCreationStrategy)typeof(LibraryLocal)
                .GetField("s_creationStrategy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // An instance made by that strategy for the configured class must report the
            // configured strategy type.
            IComponentImpl impl = (IComponentImpl)strategy.GetInstance(spec.ImplementationClass);
            Assert.Equal(spec.InstanceCreationStrategy, impl.CreationStrategyType);
        }

        [Fact]
        public void AnInterceptorClassThatCannotBeLoadedIsNeverBypassed()
        {
            DeploymentSpec spec = ConfigurationManager.Default.DeploymentSpec;
            FieldInfo initialized = typeof(InterceptorHelper)
                .GetField("_interceptorClassInitialized", BindingFlags.NonPublic | BindingFlags.Static);
            string configured = spec.InterceptorClass;
            // A type name that cannot load. Resetting the flag makes the helper try to load the
            // interceptor class again.
            spec.InterceptorClass = "BrariVan.NoSuchInterceptor";
            initialized.SetValue(null, false);
            try
            {
                Assert.Throws<LibraryException>(() => StartLibrary(User));
                // The second start must throw too, so a failed load is not remembered as a
                // finished setup.
                Assert.Throws<LibraryException>(() => StartLibrary(User));
            }
            finally
            {
                // Restoring both values lets later tests load the configured interceptor again.
                spec.InterceptorClass = configured;
                initialized.SetValue(null, false);
            }
        }
    }
}
