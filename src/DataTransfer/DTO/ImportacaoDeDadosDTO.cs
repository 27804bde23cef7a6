using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  // Um lote de importação: as linhas do arquivo (campos separados por ";") e o sumário que as declara.
  public class ImportacaoDeDadosDTO
  {
    public string Tipo { get; set; }
    public DateTime DataEHora { get; set; }
    public DateTime DataDaTransacao { get; set; }
    public int IdUsuario { get; set; }
    public int? IdUnidadeDeNegocio { get; set; }
    public int IdContaContabil { get; set; }
    public string Sumario { get; set; }
    public List<Item> Itens { get; set; } = new List<Item>();

    public class Item
    {
      public int Sequencia { get; set; }
      public string Dados { get; set; }
    }
  }
}
