/*
 * An accounting entry: header data such as reference date, history text, company, agricultural
 * year and origin, plus a list of Partida lines, each carrying a debit or a credit.
 * AdicionaPartida fills the list. AjustaDebitos and AjustaCreditos absorb rounding residue,
 * RemovePartidasZeradas and ConsolidaPartidas tidy the lines, and Valida checks the result. These
 * methods change the Partida objects in place, so a caller holding a Partida sees the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class LancamentoContabilBO : BasicBO
  {
    private DateTime? dataReferencia;
    public DateTime? DataReferencia { get => dataReferencia; set { if (dataReferencia == value) return; dataReferencia = value; OnPropertyChanged(PropertyNames.DataReferencia); } }

    private int? idEtapaDeProducao;
    public int? IdEtapaDeProducao { get => idEtapaDeProducao; set { if (idEtapaDeProducao == value) return; idEtapaDeProducao = value; OnPropertyChanged(PropertyNames.IdEtapaDeProducao); } }

    private string historico;
    public string Historico { get => historico; set { if (historico == value) return; historico = value; OnPropertyChanged(PropertyNames.Historico); } }

    private int idAnoAgricola;
    public int IdAnoAgricola { get => idAnoAgricola; set { if (idAnoAgricola == value) return; idAnoAgricola = value; OnPropertyChanged(PropertyNames.IdAnoAgricola); } }

    private int idEmpresa;
    public int IdEmpresa { get => idEmpresa; set { if (idEmpresa == value) return; idEmpresa = value; OnPropertyChanged(PropertyNames.IdEmpresa); } }

    private string origem;
    public string Origem { get => origem; set { if (origem == value) return; origem = value; OnPropertyChanged(PropertyNames.Origem); } }

    private int idOrigem;
    public int IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(PropertyNames.IdOrigem); } }

    private decimal? valor;
    public decimal? Valor { get => valor; set { if (valor == value) return; valor = value; OnPropertyChanged(PropertyNames.Valor); } }
    private string numeroDocumento;
    public string NumeroDocumento { get => numeroDocumento; set { if (numeroDocumento == value) return; numeroDocumento = value; OnPropertyChanged(PropertyNames.NumeroDocumento); } }

    private bool isTransferenciaDeSaldo;
    public bool IsTransferenciaDeSaldo { get => isTransferenciaDeSaldo; set { if (isTransferenciaDeSaldo == value) return; isTransferenciaDeSaldo = value; OnPropertyChanged(PropertyNames.IsTransferenciaDeSaldo); } }

    /// <summary>
    /// The list object itself can't be replaced, but callers can still add to it directly and skip
    /// the repository fill done by AdicionaPartida.
    /// </summary>
    public List<Partida> Partidas { get; } = new List<Partida>();

    /// <summary>
    /// This filters again on each enumeration, so it reflects the current Partidas.
    /// </summary>
    public IEnumerable<Partida> Debitos => Partidas.Where(p => p.ValorDebito.HasValue);

    public void AdicionaPartida(Partida partida)
    {
      // A partida keeps its own repository; the entry's is used only when it has none.
      partida.Repositorio = partida.Repositorio ?? repositorio;
      Partidas.Add(partida);
    }

    // Depois de um rateio, leva o resíduo do arredondamento à maior partida, para que os débitos somem exatamente o valor.
    public void AjustaDebitos(decimal valor)
    {
      var debitos = Partidas.Where(p => p.ValorDebito.HasValue).ToList();
      if (debitos.Count == 0) return;
      // Example: for valor 100 and debits of 33.33, 33.33 and 33.33, the sum is 99.99 and the
      // difference is 0.01. The 0.01 goes to the first of the tied largest debits, which becomes
      // 33.34. A negative difference is subtracted the same way.
      var diferenca = valor - debitos.Sum(p => p.ValorDebito.Value);
      if (diferenca != 0M) debitos.OrderByDescending(p => p.ValorDebito.Value).First().ValorDebito += diferenca;
    }

    public void AjustaCreditos(decimal valor)
    {
      // Works like AjustaDebitos for credits: the largest credit, the earliest one on ties, takes
      // the difference between valor and the credit total.
      var creditos = Partidas.Where(p => p.ValorCredito.HasValue).ToList();
      if (creditos.Count == 0) return;
      var diferenca = valor - creditos.Sum(p => p.ValorCredito.Value);
      if (diferenca != 0M) creditos.OrderByDescending(p => p.ValorCredito.Value).First().ValorCredito += diferenca;
    }

    public void RemovePartidasZeradas()
    {
      // A partida is empty when both sides are null or zero, so debit 0 with credit null is
      // removed, while debit 0 with credit 5 stays.
      Partidas.RemoveAll(p => (p.ValorDebito ?? 0M) == 0M && (p.ValorCredito ?? 0M) == 0M);
    }

    // Junta numa só as partidas do mesmo lado com a mesma conta, centro de custos, unidade de negócio, cliente/fornecedor e vínculo.
    public void ConsolidaPartidas()
    {
      // Example: debits of 10 and 5 with the same account and other keys become one debit of 15.
      // The side comes from ValorDebito.HasValue, so a partida with both values groups as a debit
      // and loses its credit. A partida with neither groups as a credit and ends with credit 0.
      var consolidadas = Partidas
        .GroupBy(p => new { Debito = p.ValorDebito.HasValue, p.IdContaContabil, p.IdCentroDeCustos, p.IdUnidadeDeNegocios, p.IdClienteFornecedor, p.TipoDeVinculo, p.IdVinculo })
        .Select(g =>
        {
          // The first partida of each group survives with its Id and other fields, and the rest
          // are dropped; groups keep the order in which they first appear.
          var partida = g.First();
          partida.ValorDebito = g.Key.Debito ? g.Sum(p => p.ValorDebito) : null;
          partida.ValorCredito = g.Key.Debito ? null : g.Sum(p => p.ValorCredito);
          return partida;
        })
        .ToList();
      // The ToList above has to run first: the grouping reads Partidas lazily, so clearing before
      // materializing would leave the list empty.
      Partidas.Clear();
      Partidas.AddRange(consolidadas);
    }

    public void Valida()
    {
      // The checks run in this order, so an empty entry reports missing partidas first; null sides
      // count as 0 in the totals.
      if (Partidas.Count == 0) throw new Exception("Lançamento contábil sem partidas!");
      if (Partidas.Any(p => p.IdContaContabil == 0)) throw new Exception("Lançamento contábil com partida sem conta contábil!");
      var debitos = Partidas.Sum(p => p.ValorDebito ?? 0M);
      var creditos = Partidas.Sum(p => p.ValorCredito ?? 0M);
      // The totals must match exactly, with no tolerance; the message formats them with the
      // current culture.
      if (debitos != creditos)
        throw new Exception($"Lançamento contábil desbalanceado!\nDébitos: R$ {debitos:#,##0.00}\nCréditos: R$ {creditos:#,##0.00}");
    }

    /// <summary>
    /// One line of the entry and itself a BasicBO: ValorDebito or ValorCredito marks its side, and
    /// the key fields decide which lines ConsolidaPartidas merges.
    /// </summary>
    public class Partida : BasicBO
    {
      private int? idCentroDeCustos;
      public int? IdCentroDeCustos { get => idCentroDeCustos; set { if (idCentroDeCustos == value) return; idCentroDeCustos = value; OnPropertyChanged(PropertyNames.IdCentroDeCustos); } }

      private int? idUnidadeDeNegocios;
      public int? IdUnidadeDeNegocios { get => idUnidadeDeNegocios; set { if (idUnidadeDeNegocios == value) return; idUnidadeDeNegocios = value; OnPropertyChanged(PropertyNames.IdUnidadeDeNegocios); } }

      private int idContaContabil;
      public int IdContaContabil { get => idContaContabil; set { if (idContaContabil == value) return; idContaContabil = value; OnPropertyChanged(PropertyNames.IdContaContabil); } }

      private decimal? valorDebito;
      public decimal? ValorDebito { get => valorDebito; set { if (valorDebito == value) return; valorDebito = value; OnPropertyChanged(PropertyNames.ValorDebito); } }

      private decimal? valorCredito;
      public decimal? ValorCredito { get => valorCredito; set { if (valorCredito == value) return; valorCredito = value; OnPropertyChanged(PropertyNames.ValorCredito); } }

      private int? idClienteFornecedor;
      public int? IdClienteFornecedor { get => idClienteFornecedor; set { if (idClienteFornecedor == value) return; idClienteFornecedor = value; OnPropertyChanged(PropertyNames.IdClienteFornecedor); } }

      private string tipoDeVinculo;
      public string TipoDeVinculo { get => tipoDeVinculo; set { if (tipoDeVinculo == value) return; tipoDeVinculo = value; OnPropertyChanged(PropertyNames.TipoDeVinculo); } }

      private int? idVinculo;
      public int? IdVinculo { get => idVinculo; set { if (idVinculo == value) return; idVinculo = value; OnPropertyChanged(PropertyNames.IdVinculo); } }
    }
  }
}
