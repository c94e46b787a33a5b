namespace BelsaVik.PackagePelvator;

public enum AppType
{
    JAVA,
    RECORDER,
    RECORDER_ADMIN,
    PELVATOR_OCR
}
