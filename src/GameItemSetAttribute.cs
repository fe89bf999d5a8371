/// <summary>
/// Null is 0, so an unset field reads as Null.
/// </summary>
public enum GameItemSetAttribute
{
    Null,
    //SetPatrolEnd
    SetPatrolEnd, 
    //Attach
    Attach,  
    //Alignment
    Alignment,  
}
