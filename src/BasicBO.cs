/*
 * Base for the business objects: it carries an Id, the repository used for lazy lookups, a
 * timestamp and a Guid, and implements INotifyPropertyChanged. Subclass setters call
 * OnPropertyChanged only after storing a changed value. TimeStamp and Uid are plain
 * auto-properties and raise no notification.
 */
using System;
using System.ComponentModel;
using Domain.interfaces;

namespace Domain
{
  public class BasicBO : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected IRepositorio repositorio;

    private int id;
    public int Id { get => id; set { if (id == value) return; id = value; OnPropertyChanged("Id"); } }

    public IRepositorio Repositorio { get => repositorio; set { if (repositorio == value) return; repositorio = value; OnPropertyChanged("Repositorio"); } }

    public byte[] TimeStamp { get; set; }

    public Guid Uid { get; set; }

    /// <summary>
    /// Raises PropertyChanged with the given name when a handler is subscribed; the five methods
    /// below are aliases that all end here.
    /// </summary>
    protected void OnPropertyChanged(string nome)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nome));
    }

    protected void OnFieldChanged(string nome) => OnPropertyChanged(nome);

    protected void NotifyPropertyChanged(string nome) => OnPropertyChanged(nome);

    protected void NotificaPropriedadeAlterada(string nome) => OnPropertyChanged(nome);

    protected void Changed(string nome) => OnPropertyChanged(nome);

    protected void ManageDirty(string nome) => OnPropertyChanged(nome);
  }
}
