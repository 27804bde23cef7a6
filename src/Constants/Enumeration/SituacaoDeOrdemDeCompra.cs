/*
 * Purchase order states whose display texts DescriptionEnum.GetDescription reads; the values are
 * 0, 1 and 4.
 */
using System.ComponentModel;

namespace Constants.Enumeration
{
  public enum SituacaoDeOrdemDeCompra
  {
    [Description("Aguardando aprovação")] AguardandoAprovacao = 0,
    [Description("Aprovada")] Aprovada = 1,
    [Description("Cancelada")] Cancelada = 4
  }
}
