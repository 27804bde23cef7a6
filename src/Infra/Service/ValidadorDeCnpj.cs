using System.Linq;
using Infra.TypeExtension;

namespace Infra.Service
{
  public static class ValidadorDeCnpj
  {
    // Confere os dois dígitos verificadores (módulo 11) de um CNPJ de 14 dígitos; recusa os de um só dígito repetido.
    public static bool Valida(string cnpj)
    {
      if (!cnpj.IsPositiveInt() || cnpj.Length != 14 || cnpj.Distinct().Count() == 1) return false;
      return digito(cnpj, 12) == cnpj[12] - '0' && digito(cnpj, 13) == cnpj[13] - '0';
    }

    private static int digito(string cnpj, int tamanho)
    {
      var soma = 0;
      for (var i = 0; i < tamanho; i++) soma += (cnpj[i] - '0') * (2 + (tamanho - 1 - i) % 8);
      var resto = soma % 11;
      return resto < 2 ? 0 : 11 - resto;
    }
  }
}
