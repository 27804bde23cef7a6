using System.Linq;
using Infra.TypeExtension;

namespace Infra.Service
{
  public static class ValidadorDeCpf
  {
    // Confere os dois dígitos verificadores (módulo 11) de um CPF de 11 dígitos; recusa os de um só dígito repetido.
    public static bool Valida(string cpf)
    {
      if (!cpf.IsPositiveInt() || cpf.Length != 11 || cpf.Distinct().Count() == 1) return false;
      return digito(cpf, 9) == cpf[9] - '0' && digito(cpf, 10) == cpf[10] - '0';
    }

    private static int digito(string cpf, int tamanho)
    {
      var soma = 0;
      for (var i = 0; i < tamanho; i++) soma += (cpf[i] - '0') * (tamanho + 1 - i);
      var resto = soma % 11;
      return resto < 2 ? 0 : 11 - resto;
    }
  }
}
