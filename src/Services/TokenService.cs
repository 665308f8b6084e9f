namespace Visitors.app.Services;

/// <summary>
/// Holds the token of the logged-in user; the lists and visit services send it as their bearer
/// header.
/// </summary>
public class TokenService
{
    private string _token = "";

    public void SetToken(string token)
    {
        _token = token;
    }

    public string GetToken()
    {
        return _token;
    }
}
