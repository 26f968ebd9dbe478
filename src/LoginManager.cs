/// <summary>
/// Login is not part of this project's jobs; the account is handed to GameManager.SetCurrentAccount.
/// </summary>
public class LoginManager : LMMonoSingleton<LoginManager>
{
    public void Init()
    {
    }
}
