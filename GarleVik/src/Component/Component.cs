namespace GarleVik.Component
{
    /// <summary>
    /// The parts an installation is made of; the names become the "sections" of installer_config.json.
    /// </summary>
    public enum ComponentType
    {
        Empty,
        Processor,
        Recorder,
        Supervisor
    }

    public class Component
    {
        public ComponentType Type { get; }

        private Component(ComponentType type)
        {
            Type = type;
        }

        public static Component Of(ComponentType type)
        {
            return new Component(type);
        }
    }
}
