using System;

[Flags]
internal enum HelpScreenFeatures
{
    None = 0,
    Chat = 1,
    Navigation = 2
}
