/*
 * Keeps the stock card of one item at one storage location and optional lot, and rebuilds its
 * running balances. Recalcula walks Itens in date order, adding entries to quantity and value and
 * recomputing the weighted average cost after each entry. It values each exit at that average and
 * writes the running balances onto every movement. Exits whose stored value changes are rewritten
 * and reported as events that carry this object's repository, so Itens must be fully loaded before
 * the call. Setters raise change notifications only when the value really differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.Evento;
using Infra.repositorios.repUtils;
using Newtonsoft.Json;

namespace Domain.Estoques
{
  // Ficha de estoque de um item num local (e lote): os seus movimentos, com o saldo e o custo médio ponderado.
  public class FichaDeEstoqueBO : BasicBO
  {
    private int idItemDeEstoque;
    /// <summary>
    /// The setter returns early on an equal value, so OnPropertyChanged fires only on a real
    /// change; every property below follows the same pattern.
    /// </summary>
    public int IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; OnPropertyChanged(PropertyNames.IdItemDeEstoque); } }

    private int idLocalDeArmazenagem;
    public int IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem); } }

    private int? idLote;
    public int? IdLote { get => idLote; set { if (idLote == value) return; idLote = value; OnPropertyChanged(PropertyNames.IdLote); } }

    /// <summary>
    /// The caller fills Itens, and Recalcula sorts a copy, so the list keeps its original order.
    /// </summary>
    public List<Item> Itens { get; } = new List<Item>();

    // Refaz a ficha em ordem de data: saldo, custo médio ponderado das entradas e cada saída valorizada pelo custo médio.
    // Devolve um evento por saída cujo valor mudou; recusa saldo negativo.
    public List<EventoBO> Recalcula()
    {
      var eventos = new List<EventoBO>();
      // The totals start at zero, so the card is taken to begin empty, and custoMedio stays 0
      // until the first entry that leaves a positive balance.
      decimal quantidade = 0M, valor = 0M, custoMedio = 0M;
      // Sort by reference date, then entries before exits on the same date (false sorts before
      // true), then by timestamp, so an exit sees every entry from its own day. ToList builds the
      // sorted sequence before any item is changed.
      foreach (var item in Itens.OrderBy(i => i.DataReferencia).ThenBy(i => i.Natureza == "SAIDA").ThenBy(i => i.DataEHora).ToList())
      {
        // Only the exact text "SAIDA" counts as an exit; null, lower case or any other value is
        // treated as an entry.
        if (item.Natureza == "SAIDA")
        {
          quantidade -= item.QuantidadeMovimento;
          // The check comes after the subtraction: an exit larger than the balance throws, and the
          // items already processed keep the values written to them.
          if (quantidade < 0M)
            throw new Exception($"Saldo negativo do item {IdItemDeEstoque} no local {IdLocalDeArmazenagem} em {item.DataReferencia:dd/MM/yyyy}!");
          // An exit that empties the stock takes the whole remaining value, so no rounding residue
          // is left; otherwise it is quantity times average, rounded to 2 places. Example: an
          // entry of 3 units for 10.00 gives an average of 3.3333, and three exits of 1 are valued
          // 3.33, 3.33 and then the remaining 3.34, so the value ends at exactly 0.
          var valorDaSaida = quantidade == 0M ? valor : Math.Round(item.QuantidadeMovimento * custoMedio, 2);
          // Only a changed value is written and reported, so running the method again on an
          // unchanged card yields no events.
          if (valorDaSaida != item.ValorMovimento)
          {
            item.ValorMovimento = valorDaSaida;
            // The event data is an anonymous object serialized to JSON holding the movement's
            // origin, item, location, lot and new value; DateTime.Now gives local time.
            eventos.Add(new EventoBO
            {
              Classe = "SaidaDeEstoqueRevalorizada",
              Dados = JsonConvert.SerializeObject(new { item.Origem, item.IdOrigem, item.IdItemDeEstoque, item.IdLocalDeArmazenagem, item.IdLote, Valor = valorDaSaida }),
              DataEHoraDaCriacao = DateTime.Now,
              IdOrigem = item.IdOrigem,
              IdUsuario = item.IdUsuario,
              Origem = item.Origem,
              Repositorio = repositorio
            });
          }
          // valor drops by the recomputed exit value, not the old stored one, so later averages
          // follow the revalued figures.
          valor -= valorDaSaida;
        }
        else
        {
          // An entry adds its quantity and value as given; only exits are revalued.
          quantidade += item.QuantidadeMovimento;
          valor += item.ValorMovimento;
          // The average is recomputed only after entries and only when the quantity is positive,
          // which avoids dividing by zero and leaves the average untouched by exits. Example: 10
          // units for 100.00, then 5 for 60.00, give 160.00 / 15 = 10.6667.
          if (quantidade > 0M) custoMedio = Math.Round(valor / quantidade, 4);
        }
        // Every movement, entry or exit, gets the average and the balances as they stand just
        // after it.
        item.CustoMedio = custoMedio;
        item.SaldoQuantidade = quantidade;
        item.SaldoValor = valor;
      }
      // The list is empty when no exit value changed, which includes an empty Itens.
      return eventos;
    }

    /// <summary>
    /// One movement on the card: Recalcula writes CustoMedio, SaldoQuantidade and SaldoValor, and
    /// also ValorMovimento on exits; the other fields are inputs.
    /// </summary>
    public class Item : BasicBO
    {
      private DateTime dataEHora;
      public DateTime DataEHora { get => dataEHora; set { if (dataEHora == value) return; dataEHora = value; OnPropertyChanged(PropertyNames.DataEHora); } }

      private DateTime dataReferencia;
      public DateTime DataReferencia { get => dataReferencia; set { if (dataReferencia == value) return; dataReferencia = value; OnPropertyChanged(PropertyNames.DataReferencia); } }

      private string historico;
      public string Historico { get => historico; set { if (historico == value) return; historico = value; OnPropertyChanged(PropertyNames.Historico); } }

      private int idItemDeEstoque;
      public int IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; OnPropertyChanged(PropertyNames.IdItemDeEstoque); } }

      private int idLocalDeArmazenagem;
      public int IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem); } }

      private int? idLote;
      public int? IdLote { get => idLote; set { if (idLote == value) return; idLote = value; OnPropertyChanged(PropertyNames.IdLote); } }

      private int idOrigem;
      public int IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

      private string origem;
      public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

      private string numeroDocumento;
      public string NumeroDocumento { get => numeroDocumento; set { if (numeroDocumento == value) return; numeroDocumento = value; OnPropertyChanged(PropertyNames.NumeroDocumento); } }

      private string natureza;
      /// <summary>
      /// Recalcula compares Natureza with "SAIDA", and every other value counts as an entry.
      /// </summary>
      public string Natureza { get => natureza; set { if (natureza == value) return; natureza = value; OnPropertyChanged(PropertyNames.Natureza); } }

      private int idUnidadeDeMedida;
      public int IdUnidadeDeMedida { get => idUnidadeDeMedida; set { if (idUnidadeDeMedida == value) return; idUnidadeDeMedida = value; OnPropertyChanged(PropertyNames.IdUnidadeDeMedida); } }

      private int idUnidadeDeVolume;
      public int IdUnidadeDeVolume { get => idUnidadeDeVolume; set { if (idUnidadeDeVolume == value) return; idUnidadeDeVolume = value; OnPropertyChanged(PropertyNames.IdUnidadeDeVolume); } }

      /// <summary>
      /// Recalcula ignores the unit, volume and multiple fields and uses QuantidadeMovimento as
      /// given.
      /// </summary>
      private decimal multiplo;
      public decimal Multiplo { get => multiplo; set { if (multiplo == value) return; multiplo = value; OnPropertyChanged(PropertyNames.Multiplo); } }

      private decimal numeroDeVolumes;
      public decimal NumeroDeVolumes { get => numeroDeVolumes; set { if (numeroDeVolumes == value) return; numeroDeVolumes = value; OnPropertyChanged(PropertyNames.NumeroDeVolumes); } }

      private decimal quantidadeMovimento;
      /// <summary>
      /// Entries add this quantity and exits subtract it, so the direction comes from Natureza, not
      /// from a sign.
      /// </summary>
      public decimal QuantidadeMovimento { get => quantidadeMovimento; set { if (quantidadeMovimento == value) return; quantidadeMovimento = value; OnPropertyChanged(PropertyNames.QuantidadeMovimento); } }

      private decimal valorMovimento;
      public decimal ValorMovimento { get => valorMovimento; set { if (valorMovimento == value) return; valorMovimento = value; OnPropertyChanged(PropertyNames.ValorMovimento); } }

      private decimal custoMedio;
      public decimal CustoMedio { get => custoMedio; set { if (custoMedio == value) return; custoMedio = value; OnPropertyChanged(PropertyNames.CustoMedio); } }

      private decimal saldoQuantidade;
      public decimal SaldoQuantidade { get => saldoQuantidade; set { if (saldoQuantidade == value) return; saldoQuantidade = value; OnPropertyChanged(PropertyNames.SaldoQuantidade); } }

      private decimal saldoValor;
      public decimal SaldoValor { get => saldoValor; set { if (saldoValor == value) return; saldoValor = value; OnPropertyChanged(PropertyNames.SaldoValor); } }

      private int idUsuario;
      public int IdUsuario { get => idUsuario; set { if (idUsuario == value) return; idUsuario = value; OnPropertyChanged(PropertyNames.IdUsuario); } }
    }
  }
}
