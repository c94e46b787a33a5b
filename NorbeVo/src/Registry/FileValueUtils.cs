namespace NorbeVo.Registry;

public class FileValueUtils
{
    public static string xmlChromeValue =
        @"<?xml version='1.0' encoding='UTF-8'?>
<gupdate xmlns='http://www.google.com/update2/response' protocol='2.0'>
	<app appid='fifdpgingncolpddcbbopecgbclcggbp'>
	<updatecheck
		codebase='file:///C:/Program Files/pelvator-client/periodicals/updater/Resources/PELVATOR-ai_selfHosted.crx'
		version='2025.6.1' />
	</app>
</gupdate>";
    
    public static string xmlEdgeValue =
        @"<?xml version='1.0' encoding='UTF-8'?>
<gupdate xmlns='http://www.google.com/update2/response' protocol='2.0'>
	<app appid='nnpemnmfnmjjpcgijeokhodabcfjoank'>
	<updatecheck
		codebase='file:///C:/Program Files/pelvator-client/periodicals/updater/Resources/PELVATOR-ai_selfHosted_edge.crx'
		version='2025.6.1' />
	</app>
</gupdate>";
}
