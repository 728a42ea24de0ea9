create table extended_properties (class_desc text, name text, value text);
insert into extended_properties values ('DATABASE', 'nazwa', 'Magazyn');
