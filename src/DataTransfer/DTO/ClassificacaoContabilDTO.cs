using System.Collections.Generic;

namespace DataTransfer.DTO
{
  // A classificação contábil de um valor: as contas, centros de custos e unidades de negócio em que ele se reparte.
  public class ClassificacaoContabilDTO
  {
    public int IdEmpresa { get; set; }
    public List<Item> Itens { get; set; } = new List<Item>();

    public class Item
    {
      public decimal Valor { get; set; }
      public int IdContaContabil { get; set; }
      public int? IdCentroDeCustos { get; set; }
      public int? IdClienteFornecedor { get; set; }
      public int? IdImovelRural { get; set; }
      public int? IdUnidadeDeNegocio { get; set; }
    }
  }
}
