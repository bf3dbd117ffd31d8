internal enum DataSendEvents
{
    COMPLETE, ERROR
};

internal enum ScreenControlEvent
{
   
    /// <summary>
    /// Numbering starts at 1000 so these event ids do not overlap the other event enums.
    /// </summary>
    PROXIMO = 1000, SELECT_PLAYER_1, SELECT_PLAYER_2 
};


internal enum IconsInterfaceEvents
{
    CLOSE, FULL_SCREEN, MUTE
};

internal enum EndCorridaEvents
{
    END, TWEENING,
    OK = END
}

/// <summary>
/// Posicoes raises FINISH once its rows have shown or hidden. It bubbles up to EndCorrida, so its
/// id stays apart from EndCorridaEvents.
/// </summary>
internal enum RocknrollGUIEvent
{
    FINISH = 3000
}

internal enum SelectQualityEvents
{
    /// <summary>
    /// Starts at 2000 to keep its id apart from the 1000-based screen events.
    /// </summary>
    OK = 2000,
}

public enum PowerUPs
{
    NONE, PLASMA, SPEED, PROTECTION, PERFORMANCE, WATER_PERFORMANCE, WATER,
}

public enum RelativePos
{
    SIDES, CENTER
}
