using System;
using System.ComponentModel;
using System.Linq;

namespace Constants.Enumeration
{
  public static class DescriptionEnum
  {
    // O texto do atributo Description do valor; sem ele (ou para um valor fora do enum), o próprio valor.
    public static string GetDescription(Enum valor)
    {
      var campo = valor.GetType().GetField(valor.ToString());
      var descricao = campo?.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
      return descricao?.Description ?? valor.ToString();
    }
  }
}
