using System.Text.RegularExpressions;

namespace Infra.Service
{
  public static class ValidadorDeEmail
  {
    private static readonly Regex formato = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

    // A forma de um endereço: nome@domínio.tld, sem espaços por dentro.
    public static bool Valida(string email) => email != null && formato.IsMatch(email.Trim());
  }
}
