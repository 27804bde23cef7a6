/*
 * Supplies string extension methods that parse numbers and dates without throwing, returning 0,
 * null or DateTime.MinValue on bad input. It also has null-tolerant substring helpers and CNPJ/CPF
 * formatting. Integers and dates are read with the invariant culture; decimals switch to pt-BR
 * only when the text holds a comma.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infra.TypeExtension
{
  public static class TypeExtensions
  {
    private static readonly CultureInfo ptBR = CultureInfo.GetCultureInfo("pt-BR");

    // Texto inválido, vazio ou grande demais vale 0.
    public static int ToInt(this string texto)
    {
      // Surrounding spaces are trimmed and a leading sign is allowed, so " -42 " gives -42, while
      // "4.2" gives 0.
      return int.TryParse(texto?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var valor) ? valor : 0;
    }

    public static long ToLong(this string texto)
    {
      return long.TryParse(texto?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var valor) ? valor : 0L;
    }

    // Aceita "1234.56" e o formato brasileiro "1.234,56"; texto inválido ou vazio vale 0.
    public static decimal ToDecimal(this string texto) => leDecimal(texto, out var valor) ? valor : 0M;

    public static bool IsDecimal(this string texto) => leDecimal(texto, out _);

    private static bool leDecimal(string texto, out decimal valor)
    {
      var t = texto?.Trim();
      // The comma decides the culture. "1.234,56" reads under pt-BR as 1234.56, but "1.234" has no
      // comma, so it reads under the invariant culture as 1.234, not 1234.
      var cultura = t != null && t.Contains(",") ? ptBR : CultureInfo.InvariantCulture;
      return decimal.TryParse(t, NumberStyles.Number, cultura, out valor);
    }

    // Só dígitos de 0 a 9, quantos forem (um código de barras de 44 dígitos também).
    public static bool IsPositiveInt(this string texto) => !string.IsNullOrEmpty(texto) && texto.All(c => c >= '0' && c <= '9');

    public static DateTime? ToDateTime(this string texto, string formato)
    {
      return DateTime.TryParseExact(texto?.Trim(), formato, CultureInfo.InvariantCulture, DateTimeStyles.None, out var data) ? data : (DateTime?)null;
    }

    /// <summary>
    /// TryParseExact tries each pattern in turn. The trimmed text must match one pattern entirely,
    /// so any extra trailing text, such as a zone suffix, makes it fail.
    /// </summary>
    private static readonly string[] formatosDeData = { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss" };

    // Data ISO ("2026-12-01", com ou sem hora) ou brasileira ("01/12/2026"); null quando vazia ou inválida.
    public static DateTime? ToDateTime(this string texto)
    {
      return DateTime.TryParseExact(texto?.Trim(), formatosDeData, CultureInfo.InvariantCulture, DateTimeStyles.None, out var data) ? data : (DateTime?)null;
    }

    // Uma data "dd/MM/yyyy" do arquivo; DateTime.MinValue quando inválida.
    public static DateTime FormatAndParse(this string texto) => texto.ToDateTime("dd/MM/yyyy") ?? DateTime.MinValue;

    /// <summary>
    /// Unlike FormatAndParse, this returns null rather than DateTime.MinValue on a bad date.
    /// </summary>
    public static DateTime? ToDate(this string texto) => texto.ToDateTime("dd/MM/yyyy");

    public static string Left(this string texto, int tamanho)
    {
      return texto == null || texto.Length <= tamanho ? texto : texto.Substring(0, tamanho);
    }

    public static string Right(this string texto, int tamanho)
    {
      return texto == null || texto.Length <= tamanho ? texto : texto.Substring(texto.Length - tamanho);
    }

    /// <summary>
    /// Unlike Left and Right, which hand back a short or null text unchanged, this returns an empty
    /// string when the text is null or no longer than tamanho: "7" with 1 gives "".
    /// </summary>
    public static string RemoveRight(this string texto, int tamanho)
    {
      return texto == null || texto.Length <= tamanho ? string.Empty : texto.Substring(0, texto.Length - tamanho);
    }

    public static string Truncate(this string texto, int tamanhoMaximo)
    {
      return texto == null || texto.Length <= tamanhoMaximo ? texto : texto.Substring(0, tamanhoMaximo);
    }

    public static string FromList(this IEnumerable<string> itens, string separador) => string.Join(separador, itens);

    // "00.000.000/0000-00" para 14 dígitos, "000.000.000-00" para 11; qualquer outro texto volta como veio.
    public static string FormataCnpjCpf(this string texto)
    {
      // Convert.ToUInt64 drops leading zeros and the zero placeholders put them back:
      // "01234567000189" becomes 1234567000189 and then "01.234.567/0001-89". Only the length and
      // the digits are checked, not the check digits.
      if (texto.IsPositiveInt() && texto.Length == 14) return Convert.ToUInt64(texto).ToString(@"00\.000\.000\/0000\-00");
      if (texto.IsPositiveInt() && texto.Length == 11) return Convert.ToUInt64(texto).ToString(@"000\.000\.000\-00");
      return texto;
    }

    // Só os dígitos: "12.345.678/0001-95" → "12345678000195"; null → "".
    public static string DesformataCnpjCpf(this string texto)
    {
      return new string((texto ?? string.Empty).Where(char.IsDigit).ToArray());
    }
  }
}
