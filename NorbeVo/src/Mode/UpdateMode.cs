/*
 * Names the three update kinds, self update, component update and full install, numbered 0 to 2.
 */
namespace NorbeVo.Mode
{
    public enum UpdateMode
    {

        SelfUpdate = 0,

        ComponentUpdate = 1,

        FullInstall = 2
    }
}
