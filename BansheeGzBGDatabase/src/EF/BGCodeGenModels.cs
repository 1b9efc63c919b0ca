using System;

namespace BansheeGz.BGDatabase.EF
{
    // Settings of the code generators; the runtime editor only keeps them in the settings file.
    [Serializable] public class BGCodeGenDnaModel { }
    [Serializable] public class BGCodeGenMonoBehaviourModel { }
    [Serializable] public class BGCodeGenPlaymakerModel { }
    [Serializable] public class BGCodeGenMTModel { }
    [Serializable] public class BGCodeGenBoltModel { }
    [Serializable] public class BGCodeGenFlowCanvasModel { }
}
