using System;

namespace DataTransfer.DTO
{
  // O resumo de um evento de NF-e trazido pela distribuição de DF-e da Sefaz.
  public class ResumoNFeDTO
  {
    public string ArquivoXml { get; set; }
    public int CodigoManifestacao { get; set; }
    public DateTime DataDoRecebimento { get; set; }
    public string NumeroDoProtocolo { get; set; }
    public string TipoDeEvento { get; set; }
  }
}
