namespace SharedEngine.Game
{
    /// <summary>
    /// 파일 이름을 enum화시키면 서로 다른 프로젝트간의 리소스 이름을 동일하게 관리할 수 있다는 장점이 있지만
    /// 리소스 파일이 아주 많아지면 관리가 어려워 질 수 있고, 동일한 타입의 리소스가 증가하면 관리가 더 어려워져요..
    /// </summary>
    public enum ResourceType : int
    {
        Parts,
        Character,
        Animation,
        Table,
        Effect,
        Sound,
        Music,
        Trigger,
        MoveEvent,
        ImageCompositor,
        TargetTrigger,
        TimeTrigger,
        SpawnData,
        UI,
        ImageCompositorHTTP,
        ImageElement,

        /// <summary>
        /// Always last; it equals the number of resource types and serves as a bound for arrays.
        /// </summary>
        Count,
    }
}
