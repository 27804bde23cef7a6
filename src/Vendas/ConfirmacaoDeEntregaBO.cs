using System.Collections.Generic;
using Infra.repositorios.repUtils;

namespace Domain.Vendas
{
  // A confirmação de entrega (canhoto) de uma nota fiscal de saída, item a item.
  public class ConfirmacaoDeEntregaBO : BasicBO
  {
    public List<Item> Itens { get; } = new List<Item>();

    public class Item : BasicBO
    {
      private int idItemDeNota;
      public int IdItemDeNota { get => idItemDeNota; set { if (idItemDeNota == value) return; idItemDeNota = value; OnPropertyChanged(PropertyNames.IdItemDeNota); } }
    }
  }
}
