create table extended_properties (class_desc text, name text, value text);
insert into extended_properties values ('DATABASE', 'inspdm', 'true'), ('DATABASE', 'nazwa', 'Beta S.A.');
create table pd__Podmiot (pd_Id integer primary key);
insert into pd__Podmiot values (1);
create table adr__Ewid (adr_Id integer primary key, adr_IdObiektu integer, adr_TypAdresu integer, adr_NIP text);
insert into adr__Ewid values (1, 1, 8, '7792345678');
