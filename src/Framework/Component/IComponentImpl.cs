namespace BrariVan.Framework.Component
{
    /// <summary>
    /// The lifecycle of a component's implementation instance.
    /// </summary>
    public interface IComponentImpl
    {
        InstanceCreationStrategyType CreationStrategyType { get; }

        void OnInit(object initData);

        void OnReinit(object initData);

        void OnRegister();

        void OnDispose();

        void OnRelease();
    }
}
