/*
 * Holds an operation nature's description and its accounting rules. Each rule is tied to a stock
 * item or a group and names a debit account. ObtemRegraDeContabilizacao picks the rule that
 * applies to a given stock item.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Estoques;
using Infra.repositorios.repUtils;

namespace Domain.Vendas
{
  public class NaturezaDeOperacaoBO : BasicBO
  {
    private string descricao;
    public string Descricao { get => descricao; set { if (descricao == value) return; descricao = value; OnPropertyChanged(PropertyNames.Descricao); } }

    public List<RegraDeContabilizacaoBO> RegrasDeContabilizacao { get; } = new List<RegraDeContabilizacaoBO>();

    // A regra do próprio item vale antes da regra do seu grupo de estoque; sem nenhuma das duas, null.
    public RegraDeContabilizacaoBO ObtemRegraDeContabilizacao(ItemDeEstoqueBO item)
    {
      // Each search takes the first match in list order, yet an item rule still beats a group rule
      // listed before it. For item 7 in group 3 with rules [group 3, item 7], the item 7 rule
      // wins. Rules with a null group id are skipped, so an item without a group matches no group
      // rule.
      return RegrasDeContabilizacao.FirstOrDefault(r => r.IdItemDeEstoque == item.Id)
        ?? RegrasDeContabilizacao.FirstOrDefault(r => r.IdItemDeEstoque == null && r.IdGrupoDeEstoque != null && r.IdGrupoDeEstoque == item.GrupoDeEstoque?.Id);
    }

    public class RegraDeContabilizacaoBO : BasicBO
    {
      private int? idItemDeEstoque;
      public int? IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; OnPropertyChanged(PropertyNames.IdItemDeEstoque); } }

      private int? idGrupoDeEstoque;
      public int? IdGrupoDeEstoque { get => idGrupoDeEstoque; set { if (idGrupoDeEstoque == value) return; idGrupoDeEstoque = value; OnPropertyChanged(PropertyNames.IdGrupoDeEstoque); } }

      private int? idContaDebitoMovEstoque;
      public int? IdContaDebitoMovEstoque { get => idContaDebitoMovEstoque; set { if (idContaDebitoMovEstoque == value) return; idContaDebitoMovEstoque = value; OnPropertyChanged(PropertyNames.IdContaDebitoMovEstoque); } }
    }
  }
}
