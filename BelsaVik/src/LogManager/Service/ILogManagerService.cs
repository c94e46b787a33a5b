namespace BelsaVik.LogManager.Service;

public interface ILogManagerService
{
    void DisposeService();
}
