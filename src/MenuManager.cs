using UnityEngine;

public enum MenuStates
{
    MainMenu,
    Menu2D,
    Video360,
    Play360,
    Play2D
}

/// <summary>
/// Holds the app's current menu state, MainMenu at first.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    private MenuStates m_eCurrentState = MenuStates.MainMenu;

    public void ChangeState(MenuStates p_eNewState)
    {
        Debug.Log("Menu state: " + m_eCurrentState + " -> " + p_eNewState);
        m_eCurrentState = p_eNewState;
    }

    public MenuStates GetCurrentState()
    {
        return m_eCurrentState;
    }
}
