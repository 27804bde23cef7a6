using System.Collections.Generic;

namespace DataTransfer.DTO
{
  // Um arquivo CNAB 240 de pagamentos já separado em linhas: cabeçalho, lotes (cabeçalho, detalhes e rodapé) e rodapé.
  public class ArquivoDePagamentosSerializadoDTO
  {
    public string Cabecalho { get; set; }
    public List<Lote> Lotes { get; set; } = new List<Lote>();
    public string Rodape { get; set; }

    public class Lote
    {
      public int FormaDePagamento { get; set; }
      public string Cabecalho { get; set; }
      public List<string> Detalhes { get; set; } = new List<string>();
      public string Rodape { get; set; }
    }
  }
}
